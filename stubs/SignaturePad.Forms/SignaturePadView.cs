// Stand-in for SignaturePad.Forms: the pad shows its caption, prompt, signature line and clear
// button as plain Xamarin.Forms views; strokes come from AddStroke (the host's input) or Points,
// and GetImageStreamAsync draws them into a PNG. In Points, strokes are separated by Point.Zero.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DeviceStandIns;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png
    }

    public class ImageConstructionSettings
    {
        public Color? StrokeColor { get; set; }

        public Color? BackgroundColor { get; set; }

        public float? StrokeWidth { get; set; }
    }

    public class SignaturePadView : Grid
    {
        public static readonly BindableProperty StrokeColorProperty = Create<Color>(nameof(StrokeColor), Color.Black);
        public static readonly BindableProperty SignatureLineColorProperty = Create<Color>(nameof(SignatureLineColor), Color.Gray);
        public static readonly BindableProperty CaptionTextProperty = Create<string>(nameof(CaptionText), null);
        public static readonly BindableProperty CaptionTextColorProperty = Create<Color>(nameof(CaptionTextColor), Color.Default);
        public static readonly BindableProperty CaptionFontSizeProperty = Create<double>(nameof(CaptionFontSize), 12d);
        public static readonly BindableProperty ClearTextProperty = Create<string>(nameof(ClearText), "Clear");
        public static readonly BindableProperty ClearTextColorProperty = Create<Color>(nameof(ClearTextColor), Color.Default);
        public static readonly BindableProperty PromptTextProperty = Create<string>(nameof(PromptText), null);
        public static readonly BindableProperty PromptTextColorProperty = Create<Color>(nameof(PromptTextColor), Color.Default);
        public static readonly BindableProperty StrokeCompletedCommandProperty = Create<ICommand>(nameof(StrokeCompletedCommand), null);
        public static readonly BindableProperty ClearedCommandProperty = Create<ICommand>(nameof(ClearedCommand), null);

        private static readonly BindablePropertyKey IsBlankPropertyKey =
            BindableProperty.CreateReadOnly(nameof(IsBlank), typeof(bool), typeof(SignaturePadView), true);

        public static readonly BindableProperty IsBlankProperty = IsBlankPropertyKey.BindableProperty;

        private readonly List<List<Point>> _strokes = new List<List<Point>>();

        public SignaturePadView()
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var clear = new Button { HorizontalOptions = LayoutOptions.End };
            clear.SetBinding(Button.TextProperty, new Binding(nameof(ClearText), source: this));
            clear.SetBinding(Button.TextColorProperty, new Binding(nameof(ClearTextColor), source: this));
            clear.SetBinding(IsVisibleProperty, new Binding(nameof(IsBlank), source: this, converter: new NotConverter()));
            clear.Clicked += (sender, e) => Clear();
            Children.Add(clear, 0, 0);

            var prompt = new Label { VerticalOptions = LayoutOptions.End };
            prompt.SetBinding(Label.TextProperty, new Binding(nameof(PromptText), source: this));
            prompt.SetBinding(Label.TextColorProperty, new Binding(nameof(PromptTextColor), source: this));
            Children.Add(prompt, 0, 1);

            var line = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.End };
            line.SetBinding(BoxView.ColorProperty, new Binding(nameof(SignatureLineColor), source: this));
            Children.Add(line, 0, 1);

            var caption = new Label { HorizontalOptions = LayoutOptions.Center };
            caption.SetBinding(Label.TextProperty, new Binding(nameof(CaptionText), source: this));
            caption.SetBinding(Label.TextColorProperty, new Binding(nameof(CaptionTextColor), source: this));
            caption.SetBinding(Label.FontSizeProperty, new Binding(nameof(CaptionFontSize), source: this));
            Children.Add(caption, 0, 2);
        }

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public Color StrokeColor { get => (Color)GetValue(StrokeColorProperty); set => SetValue(StrokeColorProperty, value); }

        public Color SignatureLineColor { get => (Color)GetValue(SignatureLineColorProperty); set => SetValue(SignatureLineColorProperty, value); }

        public string CaptionText { get => (string)GetValue(CaptionTextProperty); set => SetValue(CaptionTextProperty, value); }

        public Color CaptionTextColor { get => (Color)GetValue(CaptionTextColorProperty); set => SetValue(CaptionTextColorProperty, value); }

        public double CaptionFontSize { get => (double)GetValue(CaptionFontSizeProperty); set => SetValue(CaptionFontSizeProperty, value); }

        public string ClearText { get => (string)GetValue(ClearTextProperty); set => SetValue(ClearTextProperty, value); }

        public Color ClearTextColor { get => (Color)GetValue(ClearTextColorProperty); set => SetValue(ClearTextColorProperty, value); }

        public string PromptText { get => (string)GetValue(PromptTextProperty); set => SetValue(PromptTextProperty, value); }

        public Color PromptTextColor { get => (Color)GetValue(PromptTextColorProperty); set => SetValue(PromptTextColorProperty, value); }

        public ICommand StrokeCompletedCommand { get => (ICommand)GetValue(StrokeCompletedCommandProperty); set => SetValue(StrokeCompletedCommandProperty, value); }

        public ICommand ClearedCommand { get => (ICommand)GetValue(ClearedCommandProperty); set => SetValue(ClearedCommandProperty, value); }

        public bool IsBlank => (bool)GetValue(IsBlankProperty);

        public IEnumerable<Point> Points
        {
            get => _strokes.SelectMany((stroke, i) => i == 0 ? stroke : new[] { Point.Zero }.Concat(stroke)).ToList();
            set
            {
                _strokes.Clear();
                var stroke = new List<Point>();
                foreach (var point in value ?? Enumerable.Empty<Point>())
                {
                    if (point == Point.Zero)
                    {
                        Add(stroke);
                        stroke = new List<Point>();
                    }
                    else
                    {
                        stroke.Add(point);
                    }
                }

                Add(stroke);
                SetValue(IsBlankPropertyKey, _strokes.Count == 0);
            }
        }

        /// <summary>
        /// One stroke of the pen, in the pad's coordinates.
        /// </summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            Add(points.ToList());
            SetValue(IsBlankPropertyKey, _strokes.Count == 0);
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
            Execute(StrokeCompletedCommand);
        }

        public void Clear()
        {
            _strokes.Clear();
            SetValue(IsBlankPropertyKey, true);
            Cleared?.Invoke(this, EventArgs.Empty);
            Execute(ClearedCommand);
        }

        /// <summary>
        /// The format argument is ignored and the result is always PNG. The library's
        /// SignatureImageFormat also offers JPEG, which this stub lacks.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, ImageConstructionSettings settings)
        {
            var points = _strokes.SelectMany(s => s).ToList();
            if (points.Count == 0)
            {
                return Task.FromResult<Stream>(null);
            }

            var strokeWidth = Math.Max(1f, settings?.StrokeWidth ?? 2f);
            var margin = (int)Math.Ceiling(strokeWidth) + 4;
            var offsetX = Width > 0 ? 0 : points.Min(p => p.X) - margin;
            var offsetY = Height > 0 ? 0 : points.Min(p => p.Y) - margin;
            var width = (int)Math.Ceiling(Width > 0 ? Width : points.Max(p => p.X) - offsetX + margin);
            var height = (int)Math.Ceiling(Height > 0 ? Height : points.Max(p => p.Y) - offsetY + margin);

            var rgba = new byte[width * height * 4];
            var background = Pick(settings?.BackgroundColor, BackgroundColor, Color.White);
            for (var i = 0; i < rgba.Length; i += 4)
            {
                Put(rgba, i, background);
            }

            var stroke = Pick(settings?.StrokeColor, StrokeColor, Color.Black);
            var radius = strokeWidth / 2;
            foreach (var line in _strokes)
            {
                for (var i = 0; i < line.Count; i++)
                {
                    var from = line[Math.Max(0, i - 1)];
                    var to = line[i];
                    var steps = Math.Max(1, (int)(from.Distance(to) * 2));
                    for (var s = 0; s <= steps; s++)
                    {
                        var x = from.X + (to.X - from.X) * s / steps - offsetX;
                        var y = from.Y + (to.Y - from.Y) * s / steps - offsetY;
                        for (var py = (int)(y - radius); py <= (int)(y + radius); py++)
                        {
                            for (var px = (int)(x - radius); px <= (int)(x + radius); px++)
                            {
                                if (px >= 0 && py >= 0 && px < width && py < height && (px - x) * (px - x) + (py - y) * (py - y) <= Math.Max(radius * radius, 0.5))
                                {
                                    Put(rgba, (py * width + px) * 4, stroke);
                                }
                            }
                        }
                    }
                }
            }

            return Task.FromResult<Stream>(new MemoryStream(SampleMedia.Png(width, height, rgba)));
        }

        private static BindableProperty Create<T>(string name, T defaultValue)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SignaturePadView), defaultValue);
        }

        private void Add(List<Point> stroke)
        {
            if (stroke.Count > 0)
            {
                _strokes.Add(stroke);
            }
        }

        private static void Execute(ICommand command)
        {
            if (command?.CanExecute(null) == true)
            {
                command.Execute(null);
            }
        }

        private static Color Pick(Color? setting, Color own, Color fallback)
        {
            return setting.HasValue && !setting.Value.IsDefault ? setting.Value : !own.IsDefault ? own : fallback;
        }

        private static void Put(byte[] rgba, int i, Color color)
        {
            rgba[i] = (byte)(color.R * 255);
            rgba[i + 1] = (byte)(color.G * 255);
            rgba[i + 2] = (byte)(color.B * 255);
            rgba[i + 3] = (byte)(color.A * 255);
        }

        private class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
        }
    }
}

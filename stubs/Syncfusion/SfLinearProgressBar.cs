// Stand-in for Syncfusion.SfProgressBar.XForms: a linear progress bar showing Progress between Minimum and Maximum.
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public abstract class ProgressBarBase : ContentView
    {
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(ProgressBarBase), 0d, propertyChanged: OnProgressChanged);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(ProgressBarBase), 100d, propertyChanged: OnProgressChanged);

        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBarBase), 0d, propertyChanged: OnProgressChanged);

        private readonly Xamarin.Forms.ProgressBar _bar = new Xamarin.Forms.ProgressBar();

        protected ProgressBarBase()
        {
            Content = _bar;
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        /// <summary>
        /// Never read in this stub, so Progress changes show at once; Syncfusion's progress bar
        /// animates them over this duration.
        /// </summary>
        public double AnimationDuration { get; set; }

        private static void OnProgressChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var progressBar = (ProgressBarBase)bindable;
            double range = progressBar.Maximum - progressBar.Minimum;
            progressBar._bar.Progress = range > 0 ? (progressBar.Progress - progressBar.Minimum) / range : 0;
        }
    }

    public class SfLinearProgressBar : ProgressBarBase
    {
        /// <summary>
        /// Never read in this stub: the bar keeps the plain Xamarin.Forms height, unlike
        /// Syncfusion, which draws the track at this height.
        /// </summary>
        public double TrackHeight { get; set; }
    }
}

// Stand-in for Syncfusion.SfImageEditor.XForms: SfImageEditor shows its image. There is no editing tool on this
// platform, so the image stays unedited; Save hands the image's stream to ImageSaving, or for a new sketch (no
// image) a blank white canvas as a PNG of the editor's size (640 x 480 while it has none).
using System;
using System.IO;
using System.Threading;
using DeviceStandIns;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public enum PanningMode
    {
        SingleFinger
    }

    public class ToolbarSettings
    {
        public double HeaderToolbarHeight { get; set; }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }

        public bool Cancel { get; set; }
    }

    public class SfImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor),
                propertyChanged: (b, o, n) => ((SfImageEditor)b)._image.Source = (ImageSource)n);

        private readonly Image _image = new Image();

        public SfImageEditor()
        {
            Content = _image;
        }

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool IsImageEdited { get; private set; }

        public PanningMode PanningMode { get; set; }

        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();

        public void SetToolbarItemVisibility(string itemNames, bool isVisible)
        {
        }

        /// <summary>
        /// Does nothing in this stub, unlike Syncfusion's SfImageEditor, which reverts the last
        /// edit.
        /// </summary>
        public void Undo()
        {
        }

        public void Redo()
        {
        }

        public void Reset()
        {
            IsImageEdited = false;
        }

        /// <summary>
        /// Ignores fileType and size in this stub, unlike Syncfusion's SfImageEditor, which saves
        /// the edited image in that format and size.
        /// </summary>
        public void Save(string fileType, Size size)
        {
            Stream stream = null;
            if (Source is FileImageSource fileSource)
            {
                stream = File.OpenRead(fileSource.File);
            }
            else if (Source is StreamImageSource streamSource)
            {
                stream = streamSource.Stream(CancellationToken.None).GetAwaiter().GetResult();
            }
            else if (Source == null)
            {
                int width = Width > 0 ? (int)Width : 640;
                int height = Height > 0 ? (int)Height : 480;
                var white = new byte[width * height * 4];
                Array.Fill(white, (byte)255);
                stream = new MemoryStream(SampleMedia.Png(width, height, white));
            }
            ImageSaving?.Invoke(this, new ImageSavingEventArgs(stream));
        }
    }
}

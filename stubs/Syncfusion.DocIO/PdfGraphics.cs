// Stand-in for Syncfusion.Pdf.Graphics (fonts, brushes, bitmaps, page graphics), drawing through PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica
    }

    [Flags]
    public enum PdfFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2
    }

    public abstract class PdfFont
    {
        private XFont _xFont;

        protected PdfFont(float size, PdfFontStyle style)
        {
            Size = size;
            Style = style;
        }

        public float Size { get; }
        public PdfFontStyle Style { get; }

        internal XFont XFont => _xFont ??= CreateXFont(Size, Style.HasFlag(PdfFontStyle.Bold), Style.HasFlag(PdfFontStyle.Italic));

        internal static XFont CreateXFont(double size, bool bold, bool italic)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemOrPackagedFontResolver();
            var style = (bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            return new XFont("Helvetica", size, style);
        }

        // Any family resolves to DejaVu Sans where the system has it (it has the check mark symbols), otherwise to the
        // Segoe WP faces that ship inside the PDFsharp package.
        private class SystemOrPackagedFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
                => new FontResolverInfo(isBold ? "Bold" : "Regular", false, isItalic);

            public byte[] GetFont(string faceName)
            {
                var bold = faceName == "Bold";
                var path = bold ? "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf" : "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
                if (File.Exists(path))
                    return File.ReadAllBytes(path);
                return bold ? PdfSharp.WPFonts.FontDataHelper.SegoeWPBold : PdfSharp.WPFonts.FontDataHelper.SegoeWP;
            }
        }
    }

    public class PdfStandardFont : PdfFont
    {
        /// <summary>
        /// The fontFamily argument is ignored. Every font is built with the family name Helvetica
        /// and resolved to DejaVu Sans or Segoe WP, whereas Syncfusion draws with the PDF standard
        /// font of the given family.
        /// </summary>
        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style = PdfFontStyle.Regular) : base(size, style)
        {
        }
    }

    public abstract class PdfBrush
    {
        internal abstract XBrush XBrush { get; }
    }

    public class PdfSolidBrush : PdfBrush
    {
        private readonly Color _color;

        public PdfSolidBrush(Color color)
        {
            _color = color;
        }

        internal override XBrush XBrush => new XSolidBrush(XColor.FromArgb(_color.R, _color.G, _color.B));
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfSolidBrush(Color.Black);
    }

    public abstract class PdfImage
    {
        internal XImage XImage { get; set; }
    }

    public class PdfBitmap : PdfImage
    {
        public PdfBitmap(Stream stream)
        {
            var position = stream.CanSeek ? stream.Position : 0;
            var data = new MemoryStream();
            stream.CopyTo(data);
            if (stream.CanSeek)
                stream.Position = position;
            data.Position = 0;
            XImage = XImage.FromStream(data);
        }
    }

    // Records what is drawn; the operations are played onto the PDF page when the document is saved
    // (with the page number and count, for page templates).
    public class PdfGraphics
    {
        private readonly List<Action<XGraphics, int, int>> _operations = new List<Action<XGraphics, int, int>>();

        public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point)
        {
            _operations.Add((g, number, count) => g.DrawString(s ?? string.Empty, font.XFont, brush.XBrush, point.X, point.Y, XStringFormats.TopLeft));
        }

        public void DrawImage(PdfImage image, PointF point, SizeF size)
        {
            _operations.Add((g, number, count) => g.DrawImage(image.XImage, point.X, point.Y, size.Width, size.Height));
        }

        internal void Add(Action<XGraphics, int, int> operation)
        {
            _operations.Add(operation);
        }

        internal void PlayOnto(PdfSharp.Pdf.PdfPage page, double offsetY, int number, int count)
        {
            if (_operations.Count == 0)
                return;
            using (var g = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
            {
                g.TranslateTransform(0, offsetY);
                foreach (var operation in _operations)
                    operation(g, number, count);
            }
        }
    }
}

// Stand-in for Syncfusion.Pdf (new PDF documents, imported pages, page templates with page number fields), through PDFsharp.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Pdf
{
    public abstract class PdfPageBase
    {
        private PdfGraphics _graphics;

        internal PdfSharp.Pdf.PdfPage Page { get; set; }

        public PdfGraphics Graphics => _graphics ??= new PdfGraphics();

        public SizeF GetClientSize()
        {
            return new SizeF((float)Page.Width.Point, (float)Page.Height.Point);
        }

        internal void Flush()
        {
            _graphics?.PlayOnto(Page, 0, 0, 0);
            _graphics = null;
        }
    }

    public class PdfPage : PdfPageBase
    {
    }

    public class PdfDocument
    {
        private readonly List<PdfPage> _pages = new List<PdfPage>();

        internal PdfSharp.Pdf.PdfDocument Document { get; } = new PdfSharp.Pdf.PdfDocument();

        public IReadOnlyList<PdfPage> Pages => _pages;

        public PdfDocumentTemplate Template { get; } = new PdfDocumentTemplate();

        internal PdfPage AddPage(double width, double height)
        {
            var page = Document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            var result = new PdfPage { Page = page };
            _pages.Add(result);
            return result;
        }

        public void ImportPageRange(PdfLoadedDocument ldDoc, int startIndex, int endIndex)
        {
            var source = ldDoc.ImportSource;
            for (var i = startIndex; i <= endIndex; i++)
                _pages.Add(new PdfPage { Page = Document.AddPage(source.Pages[i]) });
        }

        public void Save(Stream stream)
        {
            foreach (var page in _pages)
                page.Flush();
            var bottom = Template.Bottom;
            if (bottom != null)
            {
                for (var i = 0; i < _pages.Count; i++)
                {
                    var page = _pages[i].Page;
                    bottom.Graphics.PlayOnto(page, page.Height.Point - bottom.Bounds.Height, i + 1, _pages.Count);
                }
            }
            Document.Save(stream, false);
        }

        /// <summary>
        /// The argument is ignored and the PDFsharp document is always disposed, whereas Syncfusion
        /// treats Close(true) and Close(false) differently.
        /// </summary>
        public void Close(bool completely)
        {
            Document.Dispose();
        }
    }

    public class PdfDocumentTemplate
    {
        public PdfPageTemplateElement Bottom { get; set; }
    }

    public class PdfPageTemplateElement
    {
        public PdfPageTemplateElement(RectangleF bounds)
        {
            Bounds = bounds;
        }

        public RectangleF Bounds { get; }

        public PdfGraphics Graphics { get; } = new PdfGraphics();
    }

    public abstract class PdfAutomaticField
    {
        protected PdfAutomaticField(PdfFont font, PdfBrush brush)
        {
            Font = font;
            Brush = brush;
        }

        public PdfFont Font { get; }
        public PdfBrush Brush { get; }

        internal abstract string GetValue(int number, int count);
    }

    public class PdfPageNumberField : PdfAutomaticField
    {
        public PdfPageNumberField(PdfFont font, PdfBrush brush) : base(font, brush)
        {
        }

        internal override string GetValue(int number, int count) => number.ToString();
    }

    public class PdfPageCountField : PdfAutomaticField
    {
        public PdfPageCountField(PdfFont font, PdfBrush brush) : base(font, brush)
        {
        }

        internal override string GetValue(int number, int count) => count.ToString();
    }

    public class PdfCompositeField : PdfAutomaticField
    {
        private readonly string _text;
        private readonly PdfAutomaticField[] _fields;

        public PdfCompositeField(PdfFont font, PdfBrush brush, string text, params PdfAutomaticField[] list) : base(font, brush)
        {
            _text = text;
            _fields = list;
        }

        public RectangleF Bounds { get; set; }

        internal override string GetValue(int number, int count)
            => string.Format(_text, _fields.Select(f => (object)f.GetValue(number, count)).ToArray());

        public void Draw(PdfGraphics graphics, PointF location)
        {
            graphics.Add((g, number, count) => g.DrawString(GetValue(number, count), Font.XFont, Brush.XBrush, location.X, location.Y, XStringFormats.TopLeft));
        }
    }
}

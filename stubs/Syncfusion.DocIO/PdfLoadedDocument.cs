// Stand-in for Syncfusion.Pdf.Parsing (loading a PDF, its pages and its text box form fields), through PDFsharp.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedPage : PdfPageBase
    {
    }

    public class PdfLoadedDocument
    {
        private readonly byte[] _data;
        private PdfSharp.Pdf.PdfDocument _importSource;
        private PdfLoadedForm _form;

        public PdfLoadedDocument(Stream file)
        {
            var data = new MemoryStream();
            file.CopyTo(data);
            _data = data.ToArray();
            Document = PdfReader.Open(new MemoryStream(_data), PdfDocumentOpenMode.Modify);
            Pages = Document.Pages.Cast<PdfSharp.Pdf.PdfPage>().Select(p => new PdfLoadedPage { Page = p }).ToList();
        }

        internal PdfSharp.Pdf.PdfDocument Document { get; }

        internal PdfSharp.Pdf.PdfDocument ImportSource => _importSource ??= PdfReader.Open(new MemoryStream(_data), PdfDocumentOpenMode.Import);

        public IReadOnlyList<PdfLoadedPage> Pages { get; }

        public PdfLoadedForm Form => _form ??= new PdfLoadedForm(this);

        public void Save(Stream stream)
        {
            foreach (var page in Pages)
                page.Flush();
            Document.Save(stream, false);
        }

        public void Close(bool completely)
        {
            Document.Dispose();
            _importSource?.Dispose();
        }
    }

    public class PdfLoadedForm
    {
        internal PdfLoadedForm(PdfLoadedDocument document)
        {
            Fields = new PdfLoadedFormFieldCollection(document.Document);
            foreach (var page in document.Pages)
            {
                var annots = page.Page.Elements.GetArray("/Annots");
                if (annots == null)
                    continue;
                foreach (var item in annots.Elements.ToList())
                {
                    var widget = (item as PdfSharp.Pdf.Advanced.PdfReference)?.Value as PdfDictionary ?? item as PdfDictionary;
                    // Only widgets of text fields that carry their own /T name are collected.
                    // Unlike Syncfusion, whose Form.Fields also lists check boxes, combo boxes,
                    // buttons and other field types, this skips those, along with text fields
                    // whose name sits on a parent field.
                    if (widget == null || widget.Elements.GetName("/FT") != "/Tx" || !widget.Elements.ContainsKey("/T"))
                        continue;
                    var rect = widget.Elements.GetRectangle("/Rect");
                    var size = Regex.Match(widget.Elements.GetString("/DA") ?? string.Empty, @"([\d.]+)\s+Tf");
                    var fontSize = size.Success ? float.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
                    Fields.Items.Add(new PdfLoadedTextBoxField
                    {
                        Name = widget.Elements.GetString("/T"),
                        Font = new PdfStandardFont(PdfFontFamily.Helvetica, fontSize > 0 ? fontSize : 10),
                        Location = new PointF((float)rect.X1, (float)(page.Page.Height.Point - rect.Y2)),
                        Annots = annots,
                        Item = item
                    });
                }
            }
        }

        public PdfLoadedFormFieldCollection Fields { get; }
    }

    public class PdfLoadedFormFieldCollection
    {
        private readonly PdfSharp.Pdf.PdfDocument _document;

        internal PdfLoadedFormFieldCollection(PdfSharp.Pdf.PdfDocument document)
        {
            _document = document;
        }

        internal List<PdfLoadedField> Items { get; } = new List<PdfLoadedField>();

        public int Count => Items.Count;

        public bool TryGetField(string fieldName, out PdfLoadedField field)
        {
            field = Items.FirstOrDefault(f => f.Name == fieldName);
            return field != null;
        }

        public void Remove(PdfLoadedField field)
        {
            Items.Remove(field);
            field.Annots.Elements.Remove(field.Item);
            _document.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetArray("/Fields")?.Elements.Remove(field.Item);
        }
    }

    public abstract class PdfLoadedField
    {
        public string Name { get; internal set; }

        internal PdfArray Annots { get; set; }
        internal PdfItem Item { get; set; }
    }

    public class PdfLoadedTextBoxField : PdfLoadedField
    {
        public PdfFont Font { get; internal set; }
        public PointF Location { get; internal set; }
    }
}

// Stand-in for Syncfusion.Pdf.Interactive (text box form fields), as PDFsharp widget annotations listed in the AcroForm.
using System;
using PdfSharp.Pdf;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>
    /// Unlike Syncfusion's public PdfTextBoxField, which is constructed with a page and a name and
    /// added to the form, this is an internal static helper that writes the widget dictionary
    /// directly.
    /// </summary>
    internal static class PdfTextBoxField
    {
        internal static void Add(PdfSharp.Pdf.PdfPage page, string name, double fontSize, PdfRectangle bounds)
        {
            var document = page.Owner;
            var field = new PdfDictionary(document);
            field.Elements.SetName("/Type", "/Annot");
            field.Elements.SetName("/Subtype", "/Widget");
            field.Elements.SetName("/FT", "/Tx");
            field.Elements["/T"] = new PdfString(name ?? string.Empty);
            field.Elements["/DA"] = new PdfString(FormattableString.Invariant($"/Helv {fontSize:0.##} Tf 0 g"));
            field.Elements.SetInteger("/F", 4);
            field.Elements["/Rect"] = bounds;
            document.Internals.AddObject(field);
            field.Elements.SetReference("/P", page);
            var annots = page.Elements.GetArray("/Annots");
            if (annots == null)
                page.Elements["/Annots"] = annots = new PdfArray(document);
            annots.Elements.Add(field.Reference);
            var form = document.Internals.Catalog.Elements.GetDictionary("/AcroForm");
            if (form == null)
            {
                form = new PdfDictionary(document);
                form.Elements["/Fields"] = new PdfArray(document);
                document.Internals.AddObject(form);
                document.Internals.Catalog.Elements.SetReference("/AcroForm", form);
            }
            form.Elements.GetArray("/Fields").Elements.Add(field.Reference);
        }
    }
}

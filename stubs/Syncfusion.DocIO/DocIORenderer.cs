// Stand-in for Syncfusion.DocIORenderer (Word document to PDF): a plain renderer writing paragraphs, tables, pictures,
// hyperlinks and text form fields in document order through PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using WDrawing = DocumentFormat.OpenXml.Wordprocessing.Drawing;

namespace Syncfusion.DocIORenderer
{
    public class DocIORenderer : IDisposable
    {
        /// <summary>
        /// Every page gets this fixed 50-point margin and the section's own page margins are
        /// ignored. Syncfusion's renderer lays pages out with the document's margins.
        /// </summary>
        private const double Margin = 50;
        private const double CellPadding = 3;

        private WordDocument _document;
        private Syncfusion.Pdf.PdfDocument _pdf;
        private PdfSharp.Pdf.PdfPage _page;
        private XGraphics _graphics;
        private double _pageWidth = 595;
        private double _pageHeight = 842;
        private double _y;

        // A laid-out piece of a line: its size and how to draw it with its top-left corner at (x, y).
        private class Box
        {
            public double Width;
            public double Height;
            public bool IsSpace;
            public bool IsLineBreak;
            public bool IsPageBreak;
            public Action<double, double> Draw;
        }

        private class Line
        {
            public List<(Box Box, double X)> Boxes = new List<(Box, double)>();
            public double Height;
            public bool PageBreakBefore;
        }

        public Syncfusion.Pdf.PdfDocument ConvertToPDF(WordDocument document)
        {
            _document = document;
            _pdf = new Syncfusion.Pdf.PdfDocument();
            var pageSize = document.Body.GetFirstChild<SectionProperties>()?.GetFirstChild<PageSize>();
            if (pageSize?.Width != null && pageSize.Height != null)
            {
                _pageWidth = pageSize.Width.Value / 20.0;
                _pageHeight = pageSize.Height.Value / 20.0;
            }
            NewPage();
            foreach (var element in document.Body.ChildElements)
                RenderBlock(element, Margin, _pageWidth - 2 * Margin);
            _graphics.Dispose();
            return _pdf;
        }

        private void NewPage()
        {
            _graphics?.Dispose();
            _page = _pdf.AddPage(_pageWidth, _pageHeight).Page;
            _graphics = XGraphics.FromPdfPage(_page);
            _y = Margin;
        }

        /// <summary>
        /// Only paragraphs, tables and block content controls are drawn, and any other block
        /// element is skipped without notice. Syncfusion's renderer lays out the whole document.
        /// </summary>
        private void RenderBlock(OpenXmlElement element, double x, double width)
        {
            if (element is Paragraph paragraph)
            {
                foreach (var line in Layout(paragraph, width))
                {
                    if (line.PageBreakBefore || _y + line.Height > _pageHeight - Margin && _y > Margin)
                        NewPage();
                    foreach (var (box, offset) in line.Boxes)
                        box.Draw?.Invoke(x + offset, _y);
                    _y += line.Height;
                }
                _y += 4;
            }
            else if (element is Table table)
            {
                foreach (var row in table.Elements<TableRow>())
                    RenderRow(table, row, x, width);
                _y += 6;
            }
            else if (element is SdtBlock sdt)
            {
                foreach (var child in sdt.SdtContentBlock?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
                    RenderBlock(child, x, width);
            }
        }

        private void RenderRow(Table table, TableRow row, double x, double width)
        {
            var cells = row.Elements<TableCell>().ToList();
            var grid = table.GetFirstChild<TableGrid>()?.Elements<GridColumn>().Select(c => double.TryParse(c.Width?.Value, out var w) ? w : 0).ToList();
            var widths = grid != null && grid.Count == cells.Count && grid.Sum() > 0
                ? grid.Select(w => w / grid.Sum() * width).ToList()
                : cells.Select(c => width / cells.Count).ToList();
            var cellLines = cells.Select((c, i) => c.Elements<Paragraph>().SelectMany(p => Layout(p, widths[i] - 2 * CellPadding)).ToList()).ToList();
            var height = cellLines.Select(lines => lines.Sum(l => l.Height)).DefaultIfEmpty(0).Max() + 2 * CellPadding;
            if (_y + height > _pageHeight - Margin && _y > Margin)
                NewPage();
            var cellX = x;
            for (var i = 0; i < cells.Count; i++)
            {
                _graphics.DrawRectangle(XPens.Gray, cellX, _y, widths[i], height);
                var lineY = _y + CellPadding;
                foreach (var line in cellLines[i])
                {
                    foreach (var (box, offset) in line.Boxes)
                        box.Draw?.Invoke(cellX + CellPadding + offset, lineY);
                    lineY += line.Height;
                }
                cellX += widths[i];
            }
            _y += height;
        }

        private List<Line> Layout(Paragraph paragraph, double width)
        {
            var style = paragraph.ParagraphProperties?.ParagraphStyleId?.Val?.Value ?? string.Empty;
            var heading = style.StartsWith("Heading") || style == "Title";
            var boxes = new List<Box>();
            string formName = null;
            StringBuilder formText = null;
            XFont formFont = null;
            foreach (var run in paragraph.Descendants<Run>())
            {
                var properties = run.RunProperties;
                var size = properties?.FontSize?.Val != null ? double.Parse(properties.FontSize.Val.Value) / 2 : heading ? 14 : 10;
                var bold = properties?.Bold != null && (properties.Bold.Val == null || properties.Bold.Val.Value) || heading;
                var font = PdfFont.CreateXFont(size, bold, properties?.Italic != null);
                var fieldChar = run.GetFirstChild<FieldChar>();
                if (fieldChar != null)
                {
                    if (fieldChar.FieldCharType?.Value == FieldCharValues.Begin && fieldChar.FormFieldData?.GetFirstChild<TextInput>() != null)
                    {
                        formName = fieldChar.FormFieldData.GetFirstChild<FormFieldName>()?.Val?.Value;
                        formText = new StringBuilder();
                        formFont = font;
                    }
                    else if (fieldChar.FieldCharType?.Value == FieldCharValues.End && formText != null)
                    {
                        boxes.Add(FormFieldBox(formName, formText.ToString(), formFont));
                        formText = null;
                    }
                    continue;
                }
                if (formText != null)
                {
                    formText.Append(string.Concat(run.Elements<Text>().Select(t => t.Text)));
                    continue;
                }
                var url = LinkOf(run);
                foreach (var child in run.ChildElements)
                {
                    if (child is Text text)
                        boxes.AddRange(Regex.Split(text.Text, @"(?<=\s)").Where(s => s.Length > 0).Select(s => TextBox(s, font, url)));
                    else if (child is TabChar)
                        boxes.Add(TextBox("    ", font, null));
                    else if (child is Break br)
                        boxes.Add(new Box { IsLineBreak = true, IsPageBreak = br.Type?.Value == BreakValues.Page, Height = font.GetHeight() });
                    else if (child is WDrawing drawing)
                        boxes.Add(PictureBox(drawing, width));
                }
            }
            var lines = new List<Line> { new Line { Height = PdfFont.CreateXFont(heading ? 14 : 10, heading, false).GetHeight() } };
            double x = 0;
            foreach (var box in boxes)
            {
                var line = lines[lines.Count - 1];
                if (box.IsLineBreak || x + box.Width > width && x > 0 && !box.IsSpace)
                {
                    line = new Line { Height = box.Height, PageBreakBefore = box.IsPageBreak };
                    lines.Add(line);
                    x = 0;
                    if (box.IsLineBreak || box.IsSpace)
                        continue;
                }
                line.Boxes.Add((box, x));
                line.Height = line.Boxes.Max(b => b.Box.Height);
                x += box.Width;
            }
            var justification = paragraph.ParagraphProperties?.Justification?.Val?.Value;
            if (justification == JustificationValues.Center || justification == JustificationValues.Right)
            {
                foreach (var line in lines.Where(l => l.Boxes.Count > 0))
                {
                    var (last, lastX) = line.Boxes[line.Boxes.Count - 1];
                    var shift = (width - lastX - last.Width) / (justification == JustificationValues.Center ? 2 : 1);
                    line.Boxes = line.Boxes.Select(b => (b.Box, b.X + shift)).ToList();
                }
            }
            return lines;
        }

        private string LinkOf(Run run)
        {
            var id = run.Ancestors<Hyperlink>().FirstOrDefault()?.Id?.Value;
            return id == null ? null : _document.MainPart.HyperlinkRelationships.FirstOrDefault(r => r.Id == id)?.Uri.OriginalString;
        }

        private Box TextBox(string text, XFont font, string url)
        {
            var size = _graphics.MeasureString(text, font);
            var box = new Box { Width = size.Width, Height = font.GetHeight(), IsSpace = string.IsNullOrWhiteSpace(text) };
            box.Draw = (x, y) =>
            {
                _graphics.DrawString(text, font, url == null ? XBrushes.Black : XBrushes.Blue, x, y, XStringFormats.TopLeft);
                if (!string.IsNullOrEmpty(url))
                    _page.AddWebLink(new PdfRectangle(new XPoint(x, _pageHeight - y - box.Height), new XPoint(x + box.Width, _pageHeight - y)), url);
            };
            return box;
        }

        private Box PictureBox(WDrawing drawing, double width)
        {
            var extent = drawing.Descendants<DW.Extent>().FirstOrDefault();
            var embed = drawing.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value;
            if (extent == null || embed == null || !(_document.MainPart.GetPartById(embed) is ImagePart part))
                return new Box();
            var data = new MemoryStream();
            using (var stream = part.GetStream())
                stream.CopyTo(data);
            data.Position = 0;
            var image = XImage.FromStream(data);
            double w = extent.Cx.Value / 12700.0, h = extent.Cy.Value / 12700.0;
            if (w > width)
            {
                h = h * width / w;
                w = width;
            }
            return new Box { Width = w, Height = h, Draw = (x, y) => _graphics.DrawImage(image, x, y, w, h) };
        }

        // The form field's text is drawn and a PDF text box field of the same name is put over it.
        private Box FormFieldBox(string name, string text, XFont font)
        {
            var box = new Box { Width = Math.Max(_graphics.MeasureString(text, font).Width, 150), Height = font.GetHeight() + 2 };
            box.Draw = (x, y) =>
            {
                _graphics.DrawString(text, font, XBrushes.Black, x, y + 1, XStringFormats.TopLeft);
                PdfTextBoxField.Add(_page, name, font.Size,
                    new PdfRectangle(new XPoint(x, _pageHeight - y - box.Height), new XPoint(x + box.Width, _pageHeight - y)));
            };
            return box;
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas Syncfusion's renderer releases its rendering
        /// resources here. ConvertToPDF has already disposed the last page's graphics.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

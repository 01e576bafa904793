// Stand-in for Syncfusion.DocIO.DLS.WordDocument (open, new, save as DOCX, import content, close), through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using WDrawing = DocumentFormat.OpenXml.Wordprocessing.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public enum ImportOptions
    {
        UseDestinationStyles
    }

    public enum EntityType
    {
        TextFormField,
        Picture
    }

    public class WordDocument : IDisposable
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private MailMerge _mailMerge;

        public WordDocument()
        {
            Package = WordprocessingDocument.Create(_stream, WordprocessingDocumentType.Document);
            Package.AddMainDocumentPart().Document = new Document(new Body());
        }

        public WordDocument(Stream stream, FormatType type)
        {
            stream.CopyTo(_stream);
            _stream.Position = 0;
            Package = WordprocessingDocument.Open(_stream, true);
        }

        internal WordprocessingDocument Package { get; }

        internal MainDocumentPart MainPart => Package.MainDocumentPart;

        internal Body Body => MainPart.Document.Body;

        public MailMerge MailMerge => _mailMerge ??= new MailMerge(this);

        public void Save(Stream stream, FormatType formatType)
        {
            using (Package.Clone(stream))
            {
            }
        }

        /// <summary>
        /// Unlike Syncfusion, which imports the source's sections as new sections, this puts the
        /// source body into the destination's last section after a page break paragraph. The source
        /// section properties, such as page setup and headers, are dropped, and importOptions is
        /// ignored.
        /// </summary>
        public void ImportContent(WordDocument document, ImportOptions importOptions)
        {
            var sectionProperties = Body.GetFirstChild<SectionProperties>();
            if (Body.ChildElements.Any(e => !(e is SectionProperties)))
                Insert(new Paragraph(new Run(new Break { Type = BreakValues.Page })), sectionProperties);
            foreach (var element in document.Body.ChildElements.Where(e => !(e is SectionProperties)))
            {
                var clone = element.CloneNode(true);
                foreach (var properties in clone.Descendants<DW.DocProperties>())
                    properties.Id = WPicture.NextId();
                foreach (var blip in clone.Descendants<A.Blip>().Where(b => b.Embed != null))
                    blip.Embed = MainPart.GetIdOfPart(MainPart.AddPart(document.MainPart.GetPartById(blip.Embed)));
                foreach (var hyperlink in clone.Descendants<Hyperlink>().Where(h => h.Id != null))
                {
                    var relationship = document.MainPart.HyperlinkRelationships.FirstOrDefault(r => r.Id == hyperlink.Id);
                    if (relationship != null)
                        hyperlink.Id = MainPart.AddHyperlinkRelationship(relationship.Uri, true).Id;
                }
                Insert(clone, sectionProperties);
            }
        }

        private void Insert(OpenXmlElement element, SectionProperties sectionProperties)
        {
            if (sectionProperties != null)
                sectionProperties.InsertBeforeSelf(element);
            else
                Body.AppendChild(element);
        }

        public List<Entity> FindAllItemsByProperty(EntityType entityType, string propertyName, string propertyValue)
        {
            IEnumerable<Entity> items = entityType == EntityType.Picture
                ? Body.Descendants<Run>().Where(r => r.GetFirstChild<WDrawing>() != null).Select(r => (Entity)new WPicture(this, r))
                : Body.Descendants<FieldChar>().Where(f => f.FormFieldData?.GetFirstChild<TextInput>() != null).Select(f => (Entity)new WTextFormField(this, (Run)f.Parent));
            if (propertyName == null)
                return items.ToList();
            return items.Where(i => i.GetType().GetProperty(propertyName)?.GetValue(i)?.ToString() == propertyValue).ToList();
        }

        public void Close()
        {
            Package.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}

// Stand-in for Syncfusion.DocIO.DLS.MailMerge (nested group mail merge with merge field and image field events), on the OpenXml body.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO.DLS
{
    public delegate void MergeFieldEventHandler(object sender, MergeFieldEventArgs args);

    public delegate void MergeImageFieldEventHandler(object sender, MergeImageFieldEventArgs args);

    public class MailMergeDataTable
    {
        public MailMergeDataTable(string groupName, IEnumerable dataSource)
        {
            GroupName = groupName;
            DataSource = dataSource;
        }

        internal string GroupName { get; }
        internal IEnumerable DataSource { get; }
    }

    /// <summary>
    /// Unlike Syncfusion, whose MergeFieldEventArgs also has a settable Text that replaces the
    /// merged result, these args are read-only. A handler can only change the output by removing
    /// the field, and a removed field is then skipped.
    /// </summary>
    public class MergeFieldEventArgs : EventArgs
    {
        internal MergeFieldEventArgs(string fieldName, object fieldValue, WMergeField currentMergeField)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            CurrentMergeField = currentMergeField;
        }

        public string FieldName { get; }
        public object FieldValue { get; }
        public WMergeField CurrentMergeField { get; }
    }

    public class MergeImageFieldEventArgs : EventArgs
    {
        private readonly WordDocument _document;
        private WPicture _picture;

        internal MergeImageFieldEventArgs(WordDocument document, string fieldName, object fieldValue)
        {
            _document = document;
            FieldName = fieldName;
            FieldValue = fieldValue;
        }

        public string FieldName { get; }
        public object FieldValue { get; }
        public Stream ImageStream { get; set; }

        public WPicture Picture => _picture ??= ImageStream == null ? null : WPicture.Create(_document, ReadAll(ImageStream));

        private static byte[] ReadAll(Stream stream)
        {
            using (var data = new MemoryStream())
            {
                stream.CopyTo(data);
                return data.ToArray();
            }
        }
    }

    public class MailMerge
    {
        private static readonly Regex MergeFieldInstruction = new Regex(@"^\s*MERGEFIELD\s+(?:""([^""]+)""|(\S+))");
        private readonly WordDocument _document;

        internal MailMerge(WordDocument document)
        {
            _document = document;
        }

        public event MergeFieldEventHandler MergeField;

        public event MergeImageFieldEventHandler MergeImageField;

        public void ExecuteNestedGroup(MailMergeDataTable dataTable)
        {
            foreach (var paragraph in _document.Body.Descendants<Paragraph>().ToList())
                ToSimpleFields(paragraph);
            MergeScope(_document.Body.ChildElements.ToList(), null, dataTable);
        }

        // Complex MERGEFIELD fields (begin, instruction, separate, result, end runs) become one w:fldSimple each.
        private static void ToSimpleFields(Paragraph paragraph)
        {
            var runs = paragraph.Elements<Run>().ToList();
            for (var i = 0; i < runs.Count; i++)
            {
                if (runs[i].GetFirstChild<FieldChar>()?.FieldCharType?.Value != FieldCharValues.Begin)
                    continue;
                var depth = 0;
                var end = i;
                for (; end < runs.Count; end++)
                {
                    var type = runs[end].GetFirstChild<FieldChar>()?.FieldCharType?.Value;
                    if (type == FieldCharValues.Begin)
                        depth++;
                    else if (type == FieldCharValues.End && --depth == 0)
                        break;
                }
                if (end == runs.Count)
                    return;
                var fieldRuns = runs.GetRange(i, end - i + 1);
                var instruction = string.Concat(fieldRuns.SelectMany(r => r.Elements<FieldCode>()).Select(c => c.Text));
                if (MergeFieldInstruction.IsMatch(instruction))
                {
                    var separate = fieldRuns.FindIndex(r => r.GetFirstChild<FieldChar>()?.FieldCharType?.Value == FieldCharValues.Separate);
                    var result = separate < 0 ? new List<Run>() : fieldRuns.Skip(separate + 1).Where(r => r.GetFirstChild<FieldChar>() == null).ToList();
                    var field = new SimpleField(new Run(
                        result.FirstOrDefault()?.RunProperties?.CloneNode(true),
                        new Text(string.Concat(result.SelectMany(r => r.Elements<Text>()).Select(t => t.Text))))) { Instruction = instruction };
                    runs[i].InsertBeforeSelf(field);
                    fieldRuns.ForEach(r => r.Remove());
                }
                i = end;
            }
        }

        private static string NameOf(SimpleField field)
        {
            var match = MergeFieldInstruction.Match(field.Instruction?.Value ?? string.Empty);
            return !match.Success ? null : match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
        }

        private static bool IsGroupStart(string name) => name != null && (name.StartsWith("TableStart:") || name.StartsWith("BeginGroup:"));

        private static string GroupOf(string name) => name.Substring(name.IndexOf(':') + 1);

        private static bool IsMarkerOf(string name, string group)
            => name == "TableStart:" + group || name == "BeginGroup:" + group || name == "TableEnd:" + group || name == "EndGroup:" + group;

        private static List<SimpleField> FieldsIn(IEnumerable<OpenXmlElement> scope)
            => scope.SelectMany(e => e is SimpleField f ? new[] { f } : e.Descendants<SimpleField>()).ToList();

        private void MergeScope(List<OpenXmlElement> scope, object item, MailMergeDataTable dataTable)
        {
            while (true)
            {
                var fields = FieldsIn(scope);
                var start = fields.FirstOrDefault(f => IsGroupStart(NameOf(f)) && (dataTable == null || GroupOf(NameOf(f)) == dataTable.GroupName));
                if (start == null)
                    break;
                var group = GroupOf(NameOf(start));
                var end = fields.Skip(fields.IndexOf(start) + 1).FirstOrDefault(f => IsMarkerOf(NameOf(f), group) && !IsGroupStart(NameOf(f)));
                if (end == null)
                {
                    start.Remove();
                    continue;
                }
                var region = RegionOf(start, end);
                var data = dataTable != null ? dataTable.DataSource : ValueOf(item, group);
                foreach (var child in ItemsOf(data))
                {
                    var clones = region.Select(e => e.CloneNode(true)).ToList();
                    foreach (var clone in clones)
                        region[0].InsertBeforeSelf(clone);
                    foreach (var marker in FieldsIn(clones).Where(f => IsMarkerOf(NameOf(f), group)))
                        marker.Remove();
                    MergeScope(clones, child, null);
                }
                region.ForEach(e => e.Remove());
                scope.RemoveAll(region.Contains);
            }
            if (item != null)
                MergeFields(scope, item);
        }

        private static List<OpenXmlElement> RegionOf(SimpleField start, SimpleField end)
        {
            var startRow = start.Ancestors<TableRow>().FirstOrDefault();
            var endRow = end.Ancestors<TableRow>().FirstOrDefault();
            OpenXmlElement first, last;
            if (startRow != null && endRow != null && startRow.Parent == endRow.Parent)
            {
                first = startRow;
                last = endRow;
            }
            else
            {
                var endAncestors = new HashSet<OpenXmlElement>(end.Ancestors());
                var common = start.Ancestors().First(endAncestors.Contains);
                var paragraph = common as Paragraph ?? common.Ancestors<Paragraph>().FirstOrDefault();
                if (paragraph != null)
                    return new List<OpenXmlElement> { paragraph };
                first = start.Ancestors().First(a => a.Parent == common);
                last = end.Ancestors().First(a => a.Parent == common);
            }
            var region = new List<OpenXmlElement> { first };
            for (var e = first; e != last; )
                region.Add(e = e.NextSibling());
            return region;
        }

        private static IEnumerable ItemsOf(object data)
        {
            if (data == null)
                return Array.Empty<object>();
            return data is IEnumerable items && !(data is string) ? items : new[] { data };
        }

        private static object ValueOf(object item, string path)
        {
            foreach (var name in path.Split('.'))
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            return item;
        }

        private void MergeFields(List<OpenXmlElement> scope, object item)
        {
            foreach (var field in FieldsIn(scope))
            {
                var name = NameOf(field);
                if (name == null || field.Parent == null)
                    continue;
                var runProperties = field.Descendants<RunProperties>().FirstOrDefault();
                if (name.StartsWith("Image:"))
                {
                    var args = new MergeImageFieldEventArgs(_document, name.Substring(6), ValueOf(item, name.Substring(6)) ?? string.Empty);
                    MergeImageField?.Invoke(this, args);
                    if (args.Picture != null)
                        field.InsertBeforeSelf(args.Picture.Element);
                    field.Remove();
                    continue;
                }
                var value = ValueOf(item, name) ?? string.Empty;
                MergeField?.Invoke(this, new MergeFieldEventArgs(name, value, new WMergeField(_document, field)));
                if (field.Parent == null)
                    continue;
                var run = new Run(runProperties?.CloneNode(true));
                var lines = value.ToString().Replace("\r\n", "\n").Split('\n');
                for (var i = 0; i < lines.Length; i++)
                {
                    if (i > 0)
                        run.AppendChild(new Break());
                    run.AppendChild(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
                }
                field.InsertBeforeSelf(run);
                field.Remove();
            }
        }
    }
}

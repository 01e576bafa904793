using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// What to generate: the task, the template (a stored one or a picked file), the output and
    /// the summary options.
    /// </summary>
    public class ProtocolGenerationParams
    {
        public IMyTask MyTask { get; set; }
        public string Name { get; set; }
        public string LocalStorageFileName { get; set; }
        public ProtocolKind Kind { get; set; }
        public ProtocolOutputFormat OutputFormat { get; set; }
        public IndmAttachmentUsageType UsageType { get; set; }
        public IAttachment Template { get; set; }
        public IMediaInfo PickedTemplate { get; set; }
        public bool IsSummaryProtocol { get; set; }
        public bool IsSummaryProtocolIncludeFinished { get; set; }
        public bool IsSummaryProtocolIncludeUnfinished { get; set; }
    }

    /// <summary>
    /// Which protocols of a task to merge, with the signature template and the output.
    /// </summary>
    public class ProtocolMergeParams
    {
        public IMyTask MyTask { get; set; }
        public List<IAttachment> Protocols { get; set; }
        public string Name { get; set; }
        public string LocalStorageName { get; set; }
        public ProtocolKind Kind { get; set; }
        public ProtocolOutputFormat OutputFormat { get; set; }
        public IndmAttachmentUsageType UsageType { get; set; }
        public bool IsUseDefault { get; set; }
        public IAttachment Template { get; set; }
        public IMediaInfo PickedTemplate { get; set; }
    }
}

/*
 * Declares the service for task attachments. It is built on IBaseAttachmentService<IAttachment>,
 * so it also carries the shared upload, download, sync and delete members. The create overloads
 * attach media from an IMediaInfo to an expense, a checklist item, an order item with a working
 * time, or a task. The read overloads select attachments by owner and by IndmAttachmentType,
 * taking either one type that defaults to Attachment or any number of types through a params
 * array.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using WELDAVIK.DataModel.Enums.Confirmation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IAttachmentService : IBaseAttachmentService<IAttachment>
    {
        Task<IAttachment> CreateAttachmentAsync(Expense expense, IMediaInfo mediaInfo);
        Task<IAttachment> CreateAttachmentAsync(CheckListItem checkListItem, IMediaInfo mediaInfo);
        Task<IAttachment> CreateAttachmentAsync(IOrderItem orderItem, WorkingTime workingTime, IMediaInfo mediaInfo);
        /// <summary>
        /// Omitting the last argument passes IndmAttachmentType.Attachment.
        /// </summary>
        Task<IAttachment> CreateAttachmentAsync(IMyTask myTask, IMediaInfo mediaInfo, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment);
        Task<IAttachment> GetAttachmentAsync(string id);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(IMyTask myTask, params IndmAttachmentType[] attachmentTypes);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(string orderItemId, string resourceAllocationId, params IndmAttachmentType[] attachmentTypes);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(Expense expense, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(CheckListItem checkListItem, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(WorkingTime workingTime, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(Material material, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment);
        /// <summary>
        /// A call with only an order item binds here rather than to the params overload below. C#
        /// prefers an overload that applies in its normal form over one that applies only in its
        /// expanded params form, so such a call receives IndmAttachmentType.Attachment.
        /// </summary>
        Task<ICollection<IAttachment>> GetAttachmentsAsync(IOrderItem orderItem, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment);
        /// <summary>
        /// Chosen when two or more types or an explicit array are passed. With a single type
        /// argument, the overload above wins as a normal-form match.
        /// </summary>
        Task<ICollection<IAttachment>> GetAttachmentsAsync(IOrderItem orderItem, params IndmAttachmentType[] attachmentTypes);
        Task<ICollection<IAttachment>> GetAttachmentsForOrderAsync(IMyTask myTask, params IndmAttachmentType[] attachmentTypes);
        Task<ICollection<IAttachment>> GetAttachmentsAsync(IndmAttachmentType attachmentType);
        Task SyncContentFor(IndmAttachmentType indmAttachmentType);
        /// <summary>
        /// Adds a type filter to the base SyncAttachmentsAsync overloads; both flags default to
        /// false, as in the base.
        /// </summary>
        Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false, params IndmAttachmentType[] attachmentTypes);
    }
}

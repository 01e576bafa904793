/*
 * Immutable bundle handed to the attachment edit page. Each constructor sets the attachment and
 * the sort descriptors, plus the owner the attachment belongs to. Every overload but the last
 * fills exactly one owner property, and the last fills an order item together with a checklist
 * item. All other owner properties stay null, so the receiver tells the owner apart by checking
 * which one is non-null.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using Syncfusion.DataSource;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Attachments
{
    public class AttachmentEditPageNavigationArgument : IAttachmentEditPageNavigationArgument
    {
        /// <summary>
        /// The overloads differ only by the owner's type. A null owner argument therefore needs a
        /// cast to pick one, or the call is ambiguous.
        /// </summary>
        public AttachmentEditPageNavigationArgument(IBaseAttachment attachment, IOrderItem orderItem, List<SortDescriptor> sortDescriptors)
        {
            Attachment = attachment;
            OrderItem = orderItem;
            SortDescriptors = sortDescriptors;
        }
        public AttachmentEditPageNavigationArgument(IBaseAttachment attachment, IActivity activity, List<SortDescriptor> sortDescriptors)
        {
            Attachment = attachment;
            SortDescriptors = sortDescriptors;
            Activity = activity;
        }
        public AttachmentEditPageNavigationArgument(IBaseAttachment attachment, IServiceRequest serviceRequest, List<SortDescriptor> sortDescriptors)
        {
            Attachment = attachment;
            SortDescriptors = sortDescriptors;
            ServiceRequest = serviceRequest;
        }
        public AttachmentEditPageNavigationArgument(IBaseAttachment attachment, Expense expense, List<SortDescriptor> sortDescriptors)
        {
            Attachment = attachment;
            Expense = expense;
            SortDescriptors = sortDescriptors;
        }

        public AttachmentEditPageNavigationArgument(IBaseAttachment attachment, CheckListItem checkListItem, List<SortDescriptor> sortDescriptors)
        {
            Attachment = attachment;
            CheckListItem = checkListItem;
            SortDescriptors = sortDescriptors;
        }
        /// <summary>
        /// The only overload that sets two owner properties at once, OrderItem and CheckListItem.
        /// Its extra fourth argument is what separates it from the first overload.
        /// </summary>
        public AttachmentEditPageNavigationArgument(IBaseAttachment attachment, IOrderItem orderItem, List<SortDescriptor> sortDescriptors, CheckListItem checkListItem)
        {
            Attachment = attachment;
            OrderItem = orderItem;
            SortDescriptors = sortDescriptors;
            CheckListItem = checkListItem;
        }

        public CheckListItem CheckListItem { get; }
        public Expense Expense { get; }
        public IBaseAttachment Attachment { get; }
        public IOrderItem OrderItem { get; }
        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list show up here.
        /// </summary>
        public List<SortDescriptor> SortDescriptors { get; }
        public IServiceRequest ServiceRequest { get; }
        public IActivity Activity { get; }
    }
}

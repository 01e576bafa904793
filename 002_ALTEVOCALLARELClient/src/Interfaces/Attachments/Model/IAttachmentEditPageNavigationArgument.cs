/*
 * Declares a get-only set of values for the attachment edit page: the attachment, the items it can
 * be linked to (an order item, expense, service request, activity or checklist item), and
 * Syncfusion sort descriptors.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using Syncfusion.DataSource;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model
{
    public interface IAttachmentEditPageNavigationArgument
    {
        IBaseAttachment Attachment { get; }
        
        IOrderItem OrderItem { get; }

        Expense Expense { get; }

        List<SortDescriptor> SortDescriptors { get; }

        IServiceRequest ServiceRequest { get; }

        IActivity Activity { get; }

        CheckListItem CheckListItem { get; }
    }
}

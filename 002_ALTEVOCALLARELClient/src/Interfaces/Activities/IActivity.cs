/*
 * Declares the shape of an activity record that the activity service, templates and attachments
 * pass around. It holds string ids, a note and dates, status and priority enums from the data
 * model, linked entities, and read-only flags, and it can raise change events through
 * INotifyPropertyChanged.
 */
using WELDAVIK.DataModel.Enums.Activity;
using System;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Activities
{
    public interface IActivity : IBaseEntity, INotifyPropertyChanged
    {
        string Id { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        DateTimeOffset ResubmissionDate { get; set; }
        /// <summary>
        /// DoneDate is nullable while ResubmissionDate is not, so every activity carries a
        /// resubmission date, even if it is only the default value.
        /// </summary>
        DateTimeOffset? DoneDate { get; set; }
        IndmActivityStatus Status { get; set; }
        IndmActivityPriority Priority { get; set; }
        string ItemId { get; set; }
        string ServiceRequestId { get; set; }
        string ResourceAllocationId { get; set; }
        string CategoryId { get; set; }
        string CustomerId { get; set; }
        string ProcessorId { get; set; }
        string EmployeeId { get; set; }
        string CustomerDisplayName { get; }
        string OrderReference { get; set; }

        IActivityCategory Category { get; set; }
        IEmployee Employee { get; set; }
        IEmployee Processor { get; set; }
        IContact Customer { get; set; }

        bool IsPartiallyEditable { get; }
        bool CanDelete { get; }
        bool CanApplyTemplate { get; }
        bool IsReadyToSend { get; }
    }
}

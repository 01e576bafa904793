/*
 * Describes one scheduled task as the client handles it: ordering and references, the assigned
 * employee and manager, schedule bounds with a time zone, priority and confirmation status, the
 * order item and order it belongs to, the serviced system, and contact details. Get-only members
 * such as IsUserRoleVisible, OrderItemName, IsEndDateVisible and IsInconsistentData are left for
 * implementations to derive from the settable state.
 */
using WELDAVIK.DataModel.Enums.Confirmation;
using ALTEVO.CALLAREL.Client.Extensions;
using System;
using WELDAVIK.DataModel.Enums;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public interface IMyTask : IBaseEntity
    {
        string Name { get; set; }

        /// <summary>
        /// Nullable, so a task can have no sequence at all.
        /// </summary>
        int? Sequence { get; set; }

        string Reference { get; set; }

        string EmployeeId { get; set; }

        /// <summary>
        /// Identifikátor pracovníka, který je vedoucím pro tento záznam
        /// </summary>
        string ManagerId { get; set; }

        /// <summary>
        /// Role, kterou má uživatel v konkrétním úkolu
        /// </summary>
        UserTaskRole UserTaskRole { get; set; }

        /// <summary>
        /// Zobrazí se uživateli jen v případě, že není pomocnou pozicí/asistentem, tj. když jde o "Normálního" účastníka projektového úkolu, nebo je vedoucí týmu
        /// </summary>
        bool IsUserRoleVisible { get; }

        string Note { get; set; }

        string InternalNote { get; set; }

        /// <summary>
        /// Start and End are each nullable and carry their own UTC offset, separately from
        /// TimeZone.
        /// </summary>
        DateTimeOffset? Start { get; set; }

        DateTimeOffset? End { get; set; }

        IndmPriority Priority { get; set; }

        IndmConfirmationStatus Status { get; set; }

        IOperationType OperationType { get; set; }

        IEmployee Employee { get; set; }

        IEmployee Manager { get; set; }

        string OrderItemId { get; set; }

        IOrderItem OrderItem { get; set; }

        string OrderItemName { get; }

        string OrderItemReference { get; }

        /// <summary>
        /// These are settable independently of OrderItem, so they are not tied to OrderItem's own
        /// OrderId and OrderReference.
        /// </summary>
        string OrderId { get; set; }

        string OrderName { get; set; }

        string OrderReference { get; set; }

        string ReferenceOrder { get; set; }

        IServiceSystem System { get; set; }

        string AddressPostCodeAndCity { get; set; }

        string ContactId { get; set; }

        string ContactFullName { get; set; }

        string ContactStreet { get; set; }

        string ContactCity { get; set; }

        string ContactPostCode { get; set; }

        string Company { get; set; }

        bool IsRead { get; set; }

        bool IsFixed { get; set; }

        bool IsService { get; set; }

        bool IsUnplannedTask { get; set; }

        bool IsEndDateVisible { get; }

        ITimeZoneInfoExt TimeZone { get; set; }

        bool IsInconsistentData { get; }

        bool IsMyTask { get; set; }

        bool HasAssistants { get; set; }
    }
}

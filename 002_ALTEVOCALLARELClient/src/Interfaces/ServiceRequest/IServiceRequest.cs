/*
 * A service request record: name, order reference, note, status, creation and send times, and
 * links by id to employee, system, contact, customer and order. All of these links except the
 * employee have a matching name field beside them.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using System;
using WELDAVIK.DataModel.Domain;

namespace ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest
{
    public interface IServiceRequest : IBaseEntity
    {
        string GlobalId { get; set; }

        string Name { get; set; }

        string OrderReference { get; set; }

        string Note { get; set; }

        IndmServiceRequestStatus Status { get; set; }

        /// <summary>
        /// CreatedDate and SentDate are both nullable and keep their UTC offset.
        /// </summary>
        DateTimeOffset? CreatedDate { get; set; }

        DateTimeOffset? SentDate { get; set; }

        string EmployeeId { get; set; }

        string SystemId { get; set; }

        string ContactId { get; set; }

        string CustomerId { get; set; }

        string OrderId { get; set; }

        string OrderName { get; set; }

        string CustomerName { get; set; }

        string ContactName { get; set; }

        string SystemName { get; set; }
    }
}

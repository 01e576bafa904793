/*
 * An item of an order. It holds its operation type both as OperationTypeId and as a resolved
 * IOperationType, plus the owning order's id and reference, a priority and a serial number.
 */
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public interface IOrderItem : IBaseEntity
    {
        string Name { get; set; }

        string Reference { get; set; }

        IndmPriority Priority { get; set; }

        string Note { get; set; }

        string OperationTypeId { get; set; }

        IOperationType OperationType { get; set; }

        string OrderId { get; set; }

        string OrderReference { get; set; }

        string SpecificSerialNo { get; set; }

        string UserPositionName { get; set; }
    }
}

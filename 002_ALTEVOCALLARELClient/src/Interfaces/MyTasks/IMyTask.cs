/*
 * Extends the shipment contract with a task's confirmation status, numeric user role, and an
 * operation type held both as an id and as an entity.
 */
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public interface IMyTask : IShipmentBase
    {
        IndmConfirmationStatus Status { get; set; }
        int UserTaskRole { get; set; }
        string OperationTypeId { get; set; }
        IBaseEntity OperationType { get; set; }
    }
}

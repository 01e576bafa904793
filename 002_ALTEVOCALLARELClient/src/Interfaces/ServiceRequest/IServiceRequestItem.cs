/*
 * One line of a service request, linked by ServiceRequestId, with a material id, a nullable
 * decimal Volume, and its unit given as both text and id.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest
{
    public interface IServiceRequestItem : IBaseEntity
    {
        string Name { get; set; }

        string Reference { get; set; }

        string Note { get; set; }

        decimal? Volume { get; set; }

        string VolumeUnit { get; set; }

        string IndmVolumeUnitId { get; set; }

        string IndmMaterialId { get; set; }

        string ServiceRequestId { get; set; }
    }
}

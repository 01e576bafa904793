/*
 * Abstract GEDM-schema base for resource entities such as request items and attachments; it adds
 * only MultiRoot to GedmObject.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_39.Generic
{
    [Schema(SchemaAttribute.Gedm)]
    [MultiRoot]
    public abstract class GedmResource : GedmObject
    {
    }
}

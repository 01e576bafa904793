/*
 * Abstract base adding only schema and multi-root markers to GedmObject.
 */
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmOrder : GedmObject
    {
    }
}

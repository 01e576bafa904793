/*
 * Abstract base for resource-type entities that adds only attributes to GedmObject.
 */
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Generic
{
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmResource : GedmObject
    {
        protected GedmResource()
        {
        }
    }
}

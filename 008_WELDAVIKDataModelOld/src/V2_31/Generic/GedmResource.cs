/*
 * Abstract GedmObject base with Gedm schema and multi-root markers, no members.
 */
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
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

/*
 * Abstract resource base tagged with the Gedm schema and MultiRoot. It has no members of its own,
 * so subclasses get only the GedmObject constructor defaults.
 */
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    [SchemaAttribute("Gedm")]
    [MultiRootAttribute()]
    public abstract class GedmResource : GedmObject
    {
        protected GedmResource()
        {
        }
    }
}

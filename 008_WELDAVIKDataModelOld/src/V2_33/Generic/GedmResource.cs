/*
 * Serves as an abstract GedmObject subtype with no members. It only carries the Gedm schema and
 * MultiRoot attributes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")][MultiRoot]public abstract class GedmResource : WELDAVIK.DataModel.Old.V2_33.Generic.GedmObject
    {

    }
}

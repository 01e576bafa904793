/*
 * Serves as an abstract GedmObject subtype with no members of its own. It only adds the Gedm
 * schema and MultiRoot attributes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")][MultiRoot]public abstract class GedmOrder : WELDAVIK.DataModel.Old.V2_33.Generic.GedmObject
    {

    }
}

/*
 * Abstract order base in the Gedm schema, marked MultiRoot. It adds no members and only forwards
 * construction to GedmObject, whose defaults it keeps.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    [MultiRoot]
    public abstract class GedmOrder : GedmObject
    {
        protected GedmOrder() : base()
        {
        }
    }
}

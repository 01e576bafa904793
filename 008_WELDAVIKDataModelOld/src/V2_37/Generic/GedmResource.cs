/*
 * Abstract resource base in the Gedm schema, marked MultiRoot. It declares nothing of its own and
 * keeps the GedmObject constructor defaults.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    [MultiRoot]
    public abstract class GedmResource : GedmObject
    {
        protected GedmResource() : base()
        {
        }
    } 
}

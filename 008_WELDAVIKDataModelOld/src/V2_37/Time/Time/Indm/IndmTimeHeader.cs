/*
 * Abstract header for time entries: a GedmProcess in the Time schema, marked CreateUpdate, that
 * adds no members and keeps the process defaults.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Time.Time.Indm
{
    [Schema(GedmSchemaName.Time)]
    [CreateUpdate]
    public abstract class IndmTimeHeader: GedmProcess
    {
        protected IndmTimeHeader() : base()
        {
        }
    }
}

/*
 * Abstract service request line item that holds a note and a volume on top of GedmResource. The
 * note starts null.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm
{
    [Schema(GedmSchemaName.ServiceRequest)]
    [CreateUpdate]
    public abstract class IndmServiceRequestItem : GedmResource
    {
        public string IndmNote { get; set; }
        public double IndmVolume { get; set; }

        protected IndmServiceRequestItem() : base()
        {
            // This matches the double default, so a new item reports a volume of 0 until it is
            // set.
            this.IndmVolume = 0;
        }
    }
}

/*
 * Abstract service-request line derived from GedmResource that adds a note and a volume. A fresh
 * item has a null note and a volume of zero.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestItem : GedmResource
    {
        /// <summary>
        /// Die Bemerkung des Einzelwertes.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Die Menge des Einzelwertes.
        /// </summary>
        public double IndmVolume { get; set; }

        protected IndmServiceRequestItem()
        {
            // Makes the starting volume of 0 explicit. It matches the default value of a double
            // field.
            IndmVolume = 0;
        }
    }
}

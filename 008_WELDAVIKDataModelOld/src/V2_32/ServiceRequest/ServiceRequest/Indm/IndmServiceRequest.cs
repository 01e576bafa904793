using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm
{
    /// <summary>
    /// Abstract base for the service request order; the concrete Isdm subclass supplies the
    /// relations, and the parameterless constructor keeps the type creatable for deserialisation.
    /// Note and reference order stay null unless set.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequest : GedmOrder
    {
        /// <summary>
        /// Die Bemerkung des Auftrags
        /// </summary>
        public string IndmNote { get; set; }
        /// <summary>
        /// Es handet sich im Refernzauftrag
        /// </summary>
        public string IndmReferenceOrder { get; set; }
       
        #region Standard constructors
        
        /// <summary>
        /// Pflicht leerer Konstruktor bei gleichzeitig vorhandenen Konstruktoren mit Variablen.
        /// </summary>
        protected IndmServiceRequest() { }
        
        #endregion
    }

}

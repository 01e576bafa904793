/*
 * Serves as the abstract service-request layer over GedmOrder. It adds created and sent dates, a
 * note, a reference order and a status.
 */
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_33.Enums.ServiceRequest;
using System;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")][CreateUpdate]public abstract class IndmServiceRequest : WELDAVIK.DataModel.Old.V2_33.Generic.GedmOrder
    {
    public System.Nullable<System.DateTimeOffset> IndmCreatedDate { get; set; }
    public string IndmNote { get; set; }
    public string IndmReferenceOrder { get; set; }
    public System.Nullable<System.DateTimeOffset> IndmSentDate { get; set; }
    /// <summary>
    /// The enum is not nullable, so a new request starts at the enum's zero value.
    /// IsdmServiceRequestHeader.CanExport treats that zero value as "no status".
    /// </summary>
    [JsonConverter(typeof(NullableStringToEnumConverter))]public WELDAVIK.DataModel.Old.V2_33.Enums.ServiceRequest.IndmServiceRequestStatus IndmStatus { get; set; }
    }
}

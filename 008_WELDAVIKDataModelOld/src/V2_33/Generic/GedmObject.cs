/*
 * Serves as the abstract root for order, process and resource records. It holds the fields they
 * all share: type, ids, name, role, operation, status and sequence, the record bookkeeping fields,
 * and client and tenant ids. Subclasses inherit the constructor's defaults.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
        public abstract class GedmObject : WELDAVIK.DataModel.Domain.Interfaces.IDataIdentifier, WELDAVIK.DataModel.Domain.Interfaces.IGedmObject, WELDAVIK.DataModel.Domain.Interfaces.IData
    {
      /// <summary>
      /// Both enum properties get their zero value. Five strings get empty. GedmAttributeClass,
      /// GedmObjectRole, GedmGlobalId, Id and all four client strings stay null.
      /// </summary>
      protected GedmObject()
      {
        GedmAssociationType = default(WELDAVIK.DataModel.Domain.Data.GedmAssociationType);
        GedmEntityType = string.Empty;
        GedmLocalId = string.Empty;
        GedmName = string.Empty;
        GedmOperation = default(WELDAVIK.DataModel.Domain.Data.GedmDataOperationKind);
        GedmPassiveStatus = string.Empty;
        GedmSequenceNumberInternal = string.Empty;
      }
    /// <summary>
    /// StringEnumConverter writes this enum as its member name, not its number, and reads it back
    /// from that name.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]public WELDAVIK.DataModel.Domain.Data.GedmAssociationType GedmAssociationType { get; set; }
    public string GedmAttributeClass { get; set; }
    public string GedmEntityType { get; set; }
    /// <summary>
    /// Kept out of JSON, as in the reference classes.
    /// </summary>
    [JsonIgnore()]public string GedmGlobalId { get; set; }
    public string GedmLocalId { get; set; }
    public string GedmName { get; set; }
    public string GedmObjectRole { get; set; }
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]public WELDAVIK.DataModel.Domain.Data.GedmDataOperationKind GedmOperation { get; set; }
    public string GedmPassiveStatus { get; set; }
    public string GedmSequenceNumberInternal { get; set; }
    /// <summary>
    /// Serialized as "id", so JSON input must use that key for the identifier.
    /// </summary>
    [NavigationIgnore(ignore: true)][JsonProperty(propertyName: "id")]public string Id { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public byte[] Version { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> CreatedAt { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    [ExportIgnore(ignore: true)]public bool Deleted { get; set; }

    /// <summary>
    /// Not initialized, so it starts false, and it carries no ignore attributes.
    /// </summary>
    public bool IndmInValidRecord { get; set; }
    /// <summary>
    /// These four client and tenant ids have no initializer and start null.
    /// </summary>
    public string GedmClientIdExternal { get; set; }
    public string GedmClientTenantIdExternal { get; set; }
    public string GedmClientIdInternal { get; set; }
    public string GedmClientTenantIdInternal { get; set; }
    }
}

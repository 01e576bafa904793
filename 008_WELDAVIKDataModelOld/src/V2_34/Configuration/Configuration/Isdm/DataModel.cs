/*
 * Makes concrete subclasses of the abstract Indm configuration types and attaches each one to a
 * parent. Each class adds a string foreign key marked with a Relationship attribute, which names
 * the parent type and that parent's child collection. Each class also adds a JsonIgnore'd
 * navigation property holding the parent object. Operation types, quantity units, service codes,
 * statuses, systems, time pause reasons and vacation types point to IsdmConfigurationHeader.
 * Status values point to a status, system contacts point to a system, and material allocations
 * point to IsdmConfigurationMaterial. The two collections declared here, on status and on system,
 * start as empty lists and are the inverse ends of the status-value and system-contact keys.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Unlike the header children below, this class has no RemovalCheck attribute.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    public class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
    {
        /// <summary>
        /// The Relationship arguments name the IsdmConfigurationMaterial type and its
        /// IsdmConfigurationMaterialAllocations collection as the other end of the link that this
        /// id stores.
        /// </summary>
        [Relationship("IsdmConfigurationMaterial", "IsdmConfigurationMaterialAllocations")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationMaterialId { get; set; }

        /// <summary>
        /// The navigation object is left out of JSON, so a serialized allocation refers to its
        /// material only through IsdmConfigurationMaterialId.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationOperationType : IndmConfigurationOperationType
    {
        /// <summary>
        /// This key points at the owning header, and the header lists these records under
        /// IsdmConfigurationOperationTypes. The same pattern repeats for each header child below,
        /// each with its own collection name.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationOperationTypes")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// As with every navigation property here, JsonIgnore keeps the parent out of the child's
        /// JSON, so serializing a header's child collections does not cycle back to the header.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationQuantityUnits")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationServiceCodes")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationStatus : IndmConfigurationStatus
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationStatuses")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// This collection starts as an empty list, not null, and is the inverse end of
        /// IsdmConfigurationStatusValue.IsdmConfigurationStatusId. Unlike IndmDocuments, it is not
        /// virtual.
        /// </summary>
        public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } = new List<IsdmConfigurationStatusValue>();
    }

    /// <summary>
    /// This class carries neither AllowPartial nor RemovalCheck, which sets it apart from the
    /// status that owns it.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [CreateUpdate]
    public class IsdmConfigurationStatusValue : IndmConfigurationStatusValue
    {
        /// <summary>
        /// This Relationship uses nameof for the parent type, so renaming IsdmConfigurationStatus
        /// updates the argument. The collection name is still a literal and must match the property
        /// on the status.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationStatus), "IsdmConfigurationStatusValues")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationStatusId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationSystem : IndmConfigurationSystem
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationSystems")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// This collection starts empty and is the inverse of
        /// IsdmConfigurationSystemContact.IsdmConfigurationSystemId, matching the collection name
        /// given in that Relationship attribute.
        /// </summary>
        public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = new List<IsdmConfigurationSystemContact>();
    }

    /// <summary>
    /// This class carries only Schema and MappingIgnore, with no CreateUpdate, AllowPartial or
    /// RemovalCheck. It inherits the IData-based shape rather than GedmResource.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
    {
        /// <summary>
        /// This is the foreign key to the owning system. The nameof argument tracks renames of
        /// IsdmConfigurationSystem.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationSystem), "IsdmConfigurationSystemContacts")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationSystemId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationTimePauseReason : IndmConfigurationTimePauseReason
    {
        /// <summary>
        /// This key points at the owning header, which lists these records under
        /// IsdmConfigurationTimePauseReasons.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationTimePauseReasons")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }

    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationVacationType : IndmConfigurationVacationType
    {
        /// <summary>
        /// This key points at the owning header, which lists these records under
        /// IsdmConfigurationVacationTypes.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationVacationTypes")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}

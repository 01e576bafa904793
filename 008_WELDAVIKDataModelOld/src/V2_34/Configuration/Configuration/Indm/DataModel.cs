/*
 * Declares the base record shapes for the Configuration schema. Every type here except
 * IndmConfigurationAttachment is abstract, and IndmConfigurationAttachment is the only concrete
 * class. Most types derive from GedmResource; IndmConfigurationHeader derives from GedmProcess
 * instead, and IndmConfigurationSystemContact implements IData directly and declares its own id,
 * version, timestamp and delete fields. Each GedmLocalReference property is paired with a string
 * Id property marked ExportIgnore and CompareIgnore. Constructors seed some strings with empty
 * text and some enums with a starting member, so a freshly built instance does not carry null for
 * those fields. An attachment belongs to a system through IndmConfigurationSystemId, and the
 * system lists its attachments in IndmDocuments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Indm
{
    /// <summary>
    /// This type, like the other empty classes here, declares no members of its own, so everything
    /// it carries comes from GedmResource.
    /// </summary>
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityCategory : GedmResource
    {
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityTemplate : GedmResource
    {
        public string IndmNote { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public class IndmConfigurationAttachment : GedmResource
    {
        /// <summary>
        /// Only the three strings and two enums are seeded. IndmCategory, IndmCategoryId and
        /// IndmConfigurationSystemId stay null until they are assigned, so a new attachment belongs
        /// to no category and no system.
        /// </summary>
        public IndmConfigurationAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        public GedmLocalReference IndmCategory { get; set; }
        public string IndmCreatorId { get; set; }
        public string IndmFileURI { get; set; }
        public string IndmNote { get; set; }
        /// <summary>
        /// Newtonsoft's StringEnumConverter writes the member name, such as "Template", instead of
        /// its number, and reads names back the same way. The same applies to IndmUsageType.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
        
        /// <summary>
        /// This is the foreign key to the owning system. The Relationship arguments name the
        /// IndmConfigurationSystem type and its IndmDocuments collection as the other end of this
        /// link.
        /// </summary>
        [Relationship("IndmConfigurationSystem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfigurationSystemId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this back-pointer out of JSON. Serializing a system's IndmDocuments
        /// therefore does not walk from each attachment back into the same system.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem { get; set; }

        /// <summary>
        /// This key sits beside IndmCategory but, unlike IndmConfigurationSystemId, carries no
        /// Relationship attribute.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmCategoryId { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationContact : GedmResource
    {
        /// <summary>
        /// Only IndmFullName and IndmLastName start as empty strings. IndmFirstName, IndmEMail and
        /// the other contact and address fields remain null until set.
        /// </summary>
        protected IndmConfigurationContact()
        {
            IndmFullName = string.Empty;
            IndmLastName = string.Empty;
        }

        public string IndmCity { get; set; }
        public string IndmCompanyName { get; set; }
        public string IndmCountry { get; set; }
        public string IndmEMail { get; set; }
        public string IndmFirstName { get; set; }
        public string IndmFullName { get; set; }
        public string IndmGeoCode { get; set; }
        public string IndmLastName { get; set; }
        public string IndmMobile { get; set; }
        public string IndmPhone { get; set; }
        public string IndmPostCode { get; set; }
        public string IndmStreet { get; set; }
        public string IndmLogin { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationCostType : GedmResource
    {
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationCurrency : GedmResource
    {
        /// <summary>
        /// Because this is a nullable bool, null ("not stated") is a distinct value from false.
        /// </summary>
        public bool? IndmIsDefaultCurrency { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationEmployeeResource : GedmResource
    {
        /// <summary>
        /// IndmLastName and IndmLogin start empty. IndmFirstName, IndmDepartment,
        /// IndmAccountInformation and the IndmContact reference start null.
        /// </summary>
        protected IndmConfigurationEmployeeResource()
        {
            IndmLastName = string.Empty;
            IndmLogin = string.Empty;
        }

        public string IndmAccountInformation { get; set; }
        public GedmLocalReference IndmContact { get; set; }
        public string IndmDepartment { get; set; }
        public string IndmFirstName { get; set; }
        public string IndmLastName { get; set; }
        public string IndmLogin { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmContactId { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationFileCategory : GedmResource
    {
        protected IndmConfigurationFileCategory()
        {
            // This assignment matches the bool default, so a new category is not the default file
            // category unless one is set.
            IndmDefaultAppFileCategory = false;
        }

        public bool IndmDefaultAppFileCategory { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationHeader : GedmProcess
    {
    }

    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationMaterial : GedmResource
    {
        protected IndmConfigurationMaterial()
        {
            // Serial numbers are not required unless this flag is set to true after construction.
            IndmIsSerialNoRequired = false;

        }
        
        public GedmLocalReference IndmQuantityUnit { get; set; }
        public bool IndmIsSerialNoRequired { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmQuantityUnitId { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    [Employee("IndmEmployeeAllocation")]
    [IsFiltered]
    public abstract class IndmConfigurationMaterialAllocation : GedmResource
    {
        /// <summary>
        /// Quantity starts at 0 and two of the text fields start empty. IndmBatchNumber and
        /// IndmWarehouseDetail stay null.
        /// </summary>
        protected IndmConfigurationMaterialAllocation()
        {
            IndmQuantity = decimal.Zero;
            IndmSerialNumber = string.Empty;
            IndmWarehouse = string.Empty;
        }

        public string IndmBatchNumber { get; set; }
        /// <summary>
        /// This is the reference named by the class's Employee attribute. It also carries
        /// DoNotRemove, which no other reference in this file has.
        /// </summary>
        [DoNotRemove]
        public GedmLocalReference IndmEmployeeAllocation { get; set; }
        public decimal IndmQuantity { get; set; }
        public string IndmSerialNumber { get; set; }
        public string IndmWarehouse { get; set; }
        public string IndmWarehouseDetail { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmEmployeeAllocationId { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationOperationType : GedmResource
    {
        public string IndmColor { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationQuantityUnit : GedmResource
    {
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationServiceCode : GedmResource
    {
        protected IndmConfigurationServiceCode()
        {
            // A new service code starts as ConditionCode. It is serialized by name through
            // StringEnumConverter.
            IndmServiceCodeType = IndmServiceCodeType.ConditionCode;
        }

        [JsonConverter(typeof (StringEnumConverter))]
        public IndmServiceCodeType IndmServiceCodeType { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationStatus : GedmResource
    {
        protected IndmConfigurationStatus()
        {
            // A new status starts with the Project application type and an empty status type text.
            IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmStatusType = string.Empty;
        }

        [JsonConverter(typeof (StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }

        public string IndmStatusType { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationStatusValue : GedmResource
    {
    }

    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationSystem : GedmResource
    {
        /// <summary>
        /// The property initializer runs before the constructor body, so every system starts with
        /// an empty list rather than null. The property is virtual, so subclasses may override it.
        /// </summary>
        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();

        protected IndmConfigurationSystem()
        {
            IndmSerialNumber = string.Empty;
        }

        public string IndmGeoCode { get; set; }

        public GedmLocalReference IndmLocation { get; set; }
        public string IndmSerialNumber { get; set; }
        public string IndmNote { get; set; }
        
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmLocationId { get; set; }
    }

    /// <summary>
    /// Unlike the other types, this one derives from no Gedm base and has no CreateUpdate
    /// attribute. It declares its own identity, version, timestamps and Deleted flag, and maps them
    /// to lower-case JSON names.
    /// </summary>
    [Schema("Configuration")]
    public abstract class IndmConfigurationSystemContact : IData
    {
        protected IndmConfigurationSystemContact()
        {
            GedmGlobalId = string.Empty;
        }
        
        public GedmLocalReference SystemContact { get; set; }
        /// <summary>
        /// GedmGlobalId is set to empty in the constructor and excluded from JSON output.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string SystemContactId { get; set; }

        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Newtonsoft writes a byte[] as a base64 string under the "version" key.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        /// <summary>
        /// This stays null until assigned, as does UpdatedAt.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted is serialized as "deleted". Unlike the timestamps, it is not marked
        /// CompareIgnore or NavigationIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationTimePauseReason : GedmResource
    {
    }
}

/*
 * Defines the stored shape of configuration records, as two layers of partial classes. The first
 * namespace holds concrete types, each deriving from an abstract base in the second namespace.
 * Each concrete type adds a string id for its parent (a header, material, status or system) and a
 * navigation property for that parent. Parents that own children expose collections: a status
 * lists its values, a system lists its contacts, and the abstract system type lists its
 * attachments. Each child's back-reference is marked JsonIgnore, so JSON output walks only
 * downward from parent to child and carries the parent link as a plain id string.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;
    using WELDAVIK.DataModel.Old.V2_33.Enums.Activity;
    using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
    using WELDAVIK.DataModel.Old.V2_33.Enums.Time;
    using WELDAVIK.DataModel.Old.V2_33.Generic;

    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public partial class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
    {
        /// <summary>
        /// Holds the id of the owning material. The Relationship arguments follow the pattern used
        /// throughout this file: first the parent type, then that parent's collection of these
        /// records. This id and the navigation property below are separate auto-properties, so
        /// setting one never updates the other; code that links an allocation must keep both
        /// consistent itself.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationMaterial", "IsdmConfigurationMaterialAllocations")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationMaterialId { get; set; }
		
        /// <summary>
        /// Back-reference to the owning material. JsonIgnore keeps it out of Newtonsoft output, so
        /// a serialized allocation carries only the id above, not a copy of the parent object.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationOperationType : IndmConfigurationOperationType
    {
        /// <summary>
        /// Ties the operation type to its configuration header. The header's collection named here
        /// is the one expected to list this record.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationOperationTypes")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Object form of the header link above; it is not serialized to JSON and is excluded from
        /// comparison and export.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
    {
        /// <summary>
        /// Ties the quantity unit to its header using the same id-plus-navigation pair as the other
        /// header children.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationQuantityUnits")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Not written to JSON, so only the id above identifies the header in serialized data.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
    {
        /// <summary>
        /// Links the service code to its header; the service code type default set by the base
        /// constructor travels with the record.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationServiceCodes")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Not serialized; a round trip through JSON restores only the header id and leaves this
        /// property null until something else fills it.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationStatus : IndmConfigurationStatus
    {
        /// <summary>
        /// Links the status to its header. The status is also a parent itself, owning the value
        /// collection declared below.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationStatuses")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Ignored by JSON like the value's own back-reference. Because both links are ignored,
        /// serializing a status with its values never steps from a value back up to the status.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
		
        /// <summary>
        /// Starts as an empty list, so code can call Add on a new status without a null check. A
        /// setter or deserializer can still replace it, even with null. Each value's
        /// IsdmConfigurationStatusId should match this status's id; nothing here keeps the list and
        /// those ids in step.
        /// </summary>
        public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } = new List<IsdmConfigurationStatusValue>();
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public partial class IsdmConfigurationStatusValue : IndmConfigurationStatusValue
    {
        /// <summary>
        /// This Relationship pair can be checked in this file: IsdmConfigurationStatus declares
        /// IsdmConfigurationStatusValues. Unlike most sibling types, this class carries no
        /// AllowPartial or RemovalCheck attribute.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationStatus", "IsdmConfigurationStatusValues")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationStatusId { get; set; }
		
        /// <summary>
        /// Parent status object, excluded from JSON, comparison and export.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationSystem : IndmConfigurationSystem
    {
        /// <summary>
        /// Links the system to its header; the system in turn owns the contact collection below.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationSystems")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Navigation to the header, left out of JSON output.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
		
        /// <summary>
        /// Starts empty so contacts can be added directly. Its element type derives from a base
        /// that implements IData rather than GedmResource.
        /// </summary>
        public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = new List<IsdmConfigurationSystemContact>();
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    public partial class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
    {   
        /// <summary>
        /// Matches the IsdmConfigurationSystemContacts collection on IsdmConfigurationSystem. This
        /// class carries only the Schema and MappingIgnore attributes, not CreateUpdate.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationSystem", "IsdmConfigurationSystemContacts")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationSystemId { get; set; }
		
        /// <summary>
        /// Back-reference to the owning system, not serialized.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationTimePauseReason : IndmConfigurationTimePauseReason
    {
        /// <summary>
        /// Links the pause reason to its header.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationTimePauseReasons")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Header object for the pause reason, ignored by JSON.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.MappingIgnore]
    [WELDAVIK.DataModel.Domain.Attributes.AllowPartial]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.RemovalCheck]
    public partial class IsdmConfigurationVacationType : IndmConfigurationVacationType
    {
        /// <summary>
        /// Links the vacation type to its header.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmConfigurationHeader", "IsdmConfigurationVacationTypes")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }
		
        /// <summary>
        /// Header object for the vacation type, ignored by JSON.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }

}
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;
    using WELDAVIK.DataModel.Old.V2_33.Enums.Activity;
    using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
    using WELDAVIK.DataModel.Old.V2_33.Enums.Time;
    using WELDAVIK.DataModel.Old.V2_33.Generic;
    using WELDAVIK.DataModel.Domain.Interfaces;

    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationActivityCategory : GedmResource
    {
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationActivityTemplate : GedmResource
    {
        /// <summary>
        /// The only member on this base; every derived template inherits the note.
        /// </summary>
        public String IndmNote { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public partial class IndmConfigurationAttachment : GedmResource
    {
        /// <summary>
        /// This is the one concrete, publicly constructible type in the base namespace. Newtonsoft
        /// runs this parameterless constructor and then overwrites only the properties present in
        /// the JSON. For example, input with just IndmNote set to "x" yields IndmFileURI "" and
        /// IndmType Template.
        /// </summary>
        public IndmConfigurationAttachment()
        {
            this.IndmCreatorId = String.Empty;
            this.IndmFileURI = String.Empty;
            this.IndmNote = String.Empty;
            // Assigns a named enum member instead of relying on whatever member has the value
            // zero.
            this.IndmType = WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentType.Template;
            this.IndmUsageType = WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentUsageType.External;
        }
		/// <summary>
		/// Has no default and stays null until set; its id string is kept separately in
		/// IndmCategoryId.
		/// </summary>
		public GedmLocalReference IndmCategory { get; set; }
        public String IndmCreatorId { get; set; }
        public String IndmFileURI { get; set; }
        public String IndmNote { get; set; }
        /// <summary>
        /// Written and read as the member name rather than an integer. Saved JSON therefore
        /// survives a reordering of the enum's numeric values, but not the renaming of a member.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentUsageType IndmUsageType { get; set; }
		
        /// <summary>
        /// Points at the abstract system type declared below, whose IndmDocuments collection holds
        /// these attachments.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IndmConfigurationSystem", "IndmDocuments")]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        public string IndmConfigurationSystemId { get; set; }
		
        /// <summary>
        /// Owning system object; JsonIgnore stops serialization from walking from an attachment
        /// back into its system's document list.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem { get; set; }
         /// <summary>
         /// Id counterpart of IndmCategory. The two are independent properties, so changing the
         /// reference leaves this string unchanged.
         /// </summary>
         [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)] 
		public string IndmCategoryId { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.IsFiltered]
    public abstract partial class IndmConfigurationContact : GedmResource
    {
        /// <summary>
        /// Only derived types can run this constructor. It gives only two of the thirteen string
        /// fields an empty default; every other contact field starts as null.
        /// </summary>
        protected IndmConfigurationContact()
        {
            this.IndmFullName = String.Empty;
            this.IndmLastName = String.Empty;
        }
        public String IndmCity { get; set; }
        public String IndmCompanyName { get; set; }
        public String IndmCountry { get; set; }
        public String IndmEMail { get; set; }
        public String IndmFirstName { get; set; }
        /// <summary>
        /// Stored on its own and never computed from the first and last name, so it can disagree
        /// with them.
        /// </summary>
        public String IndmFullName { get; set; }
        public String IndmGeoCode { get; set; }
        public String IndmLastName { get; set; }
        public String IndmMobile { get; set; }
        public String IndmPhone { get; set; }
        public String IndmPostCode { get; set; }
        public String IndmStreet { get; set; }
		/// <summary>
		/// Has no default here, unlike the employee resource, whose login starts as an empty
		/// string.
		/// </summary>
		public String IndmLogin { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationCostType : GedmResource
    {
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationCurrency : GedmResource
    {
        /// <summary>
        /// Nullable, so it has three states: true, false, or null when the flag was never set.
        /// </summary>
        public Boolean? IndmIsDefaultCurrency { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationEmployeeResource : GedmResource
    {
        /// <summary>
        /// Defaults only the last name and login to empty strings; first name, department and
        /// account information start as null.
        /// </summary>
        protected IndmConfigurationEmployeeResource()
        {
            this.IndmLastName = String.Empty;
            this.IndmLogin = String.Empty;
        }
        public String IndmAccountInformation { get; set; }
        
		/// <summary>
		/// Id string stored beside the IndmContact reference; nothing in this class keeps the two
		/// in sync.
		/// </summary>
		[WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        public string IndmContactId { get; set; }
		/// <summary>
		/// Contact reference for the employee. It is exported, unlike its id string above.
		/// </summary>
		public GedmLocalReference IndmContact { get; set; }
        public String IndmDepartment { get; set; }
		public String IndmFirstName { get; set; }
        public String IndmLastName { get; set; }
        public String IndmLogin { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationFileCategory : GedmResource
    {
        /// <summary>
        /// Assigning false matches the bool default, so this line leaves the starting value
        /// unchanged.
        /// </summary>
        protected IndmConfigurationFileCategory()
        {
            this.IndmDefaultAppFileCategory = false;
        }
        public Boolean IndmDefaultAppFileCategory { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationHeader : GedmProcess
    {
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.IsFiltered]
    public abstract partial class IndmConfigurationMaterial : GedmResource
    {
        /// <summary>
        /// Also equals the bool default, so a new material does not require serial numbers unless
        /// this is set.
        /// </summary>
        protected IndmConfigurationMaterial()
        {
            this.IndmIsSerialNoRequired = false;
        }
		
		/// <summary>
		/// Id paired with the IndmQuantityUnit reference and excluded from export and comparison.
		/// </summary>
		[WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        public string IndmQuantityUnitId { get; set; }
		public GedmLocalReference IndmQuantityUnit { get; set; }
        /// <summary>
        /// Plain flag; nothing in this class enforces a serial number when it is true.
        /// </summary>
        public Boolean IndmIsSerialNoRequired { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.IsFiltered]
    [WELDAVIK.DataModel.Domain.Attributes.Employee("IndmEmployeeAllocation")]   
    public abstract partial class IndmConfigurationMaterialAllocation : GedmResource
    {
        /// <summary>
        /// IndmQuantity is already zero by default for a decimal. Serial number and warehouse
        /// become empty strings, while batch number and warehouse detail stay null.
        /// </summary>
        protected IndmConfigurationMaterialAllocation()
        {
            this.IndmQuantity = decimal.Zero;
            this.IndmSerialNumber = String.Empty;
            this.IndmWarehouse = String.Empty;
        }
        public String IndmBatchNumber { get; set; }
		
        /// <summary>
        /// This is the property named by the class-level Employee attribute; it is also marked
        /// DoNotRemove.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.DoNotRemove]
        public GedmLocalReference IndmEmployeeAllocation { get; set; }
        /// <summary>
        /// Decimal, so fractional quantities such as 2.5 are kept exactly; no range check is made
        /// here.
        /// </summary>
        public Decimal IndmQuantity { get; set; }
        public String IndmSerialNumber { get; set; }
        public String IndmWarehouse { get; set; }
        public String IndmWarehouseDetail { get; set; }
		
        /// <summary>
        /// Id string for IndmEmployeeAllocation, hidden from export and comparison.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        public string IndmEmployeeAllocationId { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationOperationType : GedmResource
    {
        /// <summary>
        /// Free text; no colour format is checked here.
        /// </summary>
        public String IndmColor { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationQuantityUnit : GedmResource
    {
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationServiceCode : GedmResource
    {
        /// <summary>
        /// A new service code starts as ConditionCode unless deserialization or a caller sets
        /// another type.
        /// </summary>
        protected IndmConfigurationServiceCode()
        {
            this.IndmServiceCodeType = WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmServiceCodeType.ConditionCode;
        }
        /// <summary>
        /// Serialized by member name, like the other enum properties in this file.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmServiceCodeType IndmServiceCodeType { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationStatus : GedmResource
    {
        /// <summary>
        /// A new status defaults to the Project application type and an empty status type string.
        /// </summary>
        protected IndmConfigurationStatus()
        {
            this.IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            this.IndmStatusType = String.Empty;
        }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }
        /// <summary>
        /// A plain string rather than an enum, so any text is accepted.
        /// </summary>
        public String IndmStatusType { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationStatusValue : GedmResource
    {
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    [WELDAVIK.DataModel.Domain.Attributes.IsFiltered]
    public abstract partial class IndmConfigurationSystem : GedmResource
    {
        /// <summary>
        /// Only the serial number gets a default; geo code, note and location id start as null.
        /// </summary>
        protected IndmConfigurationSystem()
        {
            this.IndmSerialNumber = String.Empty;
        }
        public String IndmGeoCode { get; set; }
		
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        public string IndmLocationId { get; set; }
        /// <summary>
        /// Virtual, and starts as an empty list. Each attachment's IndmConfigurationSystemId names
        /// the owning system; adding to this list does not set that id.
        /// </summary>
        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();
        /// <summary>
        /// Location reference, with its id kept separately in IndmLocationId.
        /// </summary>
        public GedmLocalReference IndmLocation { get; set; }
        public String IndmSerialNumber { get; set; }
		public String IndmNote { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    public abstract partial class IndmConfigurationSystemContact : IData
    {
        /// <summary>
        /// Only GedmGlobalId gets a default; Id, the timestamps and Version start as null, and
        /// Deleted starts as false.
        /// </summary>
        protected IndmConfigurationSystemContact()
        {
            GedmGlobalId = String.Empty;
        }
		
        /// <summary>
        /// Reference to the contact. Its id string, SystemContactId, is a separate property that
        /// must be kept consistent by the caller.
        /// </summary>
        public GedmLocalReference SystemContact { get; set; }
        /// <summary>
        /// Excluded from JSON, so a serialized contact link loses this value and, after
        /// deserialization, it keeps the empty default from the constructor.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        public string SystemContactId { get; set; }

        /// <summary>
        /// JsonProperty fixes the JSON name to "id" whatever the C# property name or naming
        /// settings.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string. The value is excluded from comparison
        /// and export.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }
        /// <summary>
        /// Nullable, so it is null until a value is assigned.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }
        /// <summary>
        /// Also null until set, and likewise excluded from comparison and export.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [WELDAVIK.DataModel.Domain.Attributes.CompareIgnore]
        [WELDAVIK.DataModel.Domain.Attributes.NavigationIgnore(true)]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }
        /// <summary>
        /// Defaults to false. Unlike the timestamps, it carries no CompareIgnore attribute, only
        /// ExportIgnore.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
    [WELDAVIK.DataModel.Domain.Attributes.Schema("Configuration")]
    [WELDAVIK.DataModel.Domain.Attributes.CreateUpdate]
    public abstract partial class IndmConfigurationTimePauseReason : GedmResource
    {
    }
}

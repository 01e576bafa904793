/*
 * Root of the Isdm configuration set: extends the inherited header with fifteen child collections,
 * one for each kind of configuration entry, such as contacts, materials, currencies, activity
 * templates and cost types. Each child class points back through a string header id whose
 * Relationship attribute names the matching collection here, so these property names are
 * referenced as strings elsewhere and cannot be renamed on their own. The header carries
 * HeaderAttribute where its children carry RemovalCheckAttribute. Every collection starts as an
 * empty List, so entries can be added to a new header without null checks, and an empty list means
 * there are none of that kind.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm
{
    //------------------------------------------------------------------------------------------------------------
    // Interfaces
    //------------------------------------------------------------------------------------------------------------
    #region Interfaces

    #endregion

    //------------------------------------------------------------------------------------------------------------
    // Classes
    //------------------------------------------------------------------------------------------------------------
    #region Classes

    [SchemaAttribute("Configuration")]
    [HeaderAttribute]
    [CreateUpdateAttribute]
    [MappingIgnore]
    [AllowPartialAttribute]
    public class IsdmConfigurationHeader : Old.V2_34.Configuration.Configuration.Indm.IndmConfigurationHeader
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors

        public IsdmConfigurationHeader()
        {
        }

        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Construction Properties
        //------------------------------------------------------------------------------------------------------------
        #region Construction Properties

        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties

        public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } =
            new List<IsdmConfigurationContact>();

        /// <summary>
        /// Each material in this list holds its own IsdmConfigurationMaterialAllocations list,
        /// which gives a two-level tree below the header.
        /// </summary>
        public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } =
            new List<IsdmConfigurationMaterial>();

        public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } =
            new List<IsdmConfigurationQuantityUnit>();

        public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } =
            new List<IsdmConfigurationStatus>();

        public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } =
            new List<IsdmConfigurationCurrency>();

        public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } =
            new List<IsdmConfigurationOperationType>();

        public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } =
            new List<IsdmConfigurationFileCategory>();

        public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } =
            new List<IsdmConfigurationSystem>();

        /// <summary>
        /// Activity templates also point at entries of this type through IsdmProcessor and
        /// IsdmProcessorId, so a resource here can be owned by this header and referenced by
        /// templates at once.
        /// </summary>
        public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } =
            new List<IsdmConfigurationEmployeeResource>();

        /// <summary>
        /// Follows the same pattern as the other collections, only spread over several lines. The
        /// initializer after the accessor block still runs on construction.
        /// </summary>
        public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons
        {
            get;
            set;
        } =
            new List<IsdmConfigurationTimePauseReason>();

        public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } =
            new List<IsdmConfigurationServiceCode>();

        public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } =
            new List<IsdmConfigurationVacationType>();

        /// <summary>
        /// Activity templates can refer to entries of this list through IsdmCategory and
        /// IsdmCategoryId, in addition to the header owning them here.
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } =
            new List<IsdmConfigurationActivityCategory>();

        /// <summary>
        /// Each template links back here through IsdmConfigurationHeaderId, whose Relationship
        /// attribute names this property.
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } =
            new List<IsdmConfigurationActivityTemplate>();

        /// <summary>
        /// Setters are public and virtual, so a list can be replaced after construction. The
        /// initializer guarantees a non-null list only at construction, not after a caller assigns
        /// null.
        /// </summary>
        public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } =
            new List<IsdmConfigurationCostType>();
        #endregion
    }
    #endregion
}

/*
 * One service-code entry inside a confirmation resource allocation's IndmServiceCodeList, holding
 * a sort position and a reference to the service code. Its Relationship attribute and JsonIgnore'd
 * back-reference tie it to IndmConfirmationResourceAllocation by string id. Its IExportReference
 * implementation declares no children. It declares two possible parent types, the project and
 * service resource allocation classes, and both are reached through the same
 * IndmConfirmationResourceAllocationId property as a collection. Unlike the allocation base, this
 * class is concrete and can be created directly.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;

#pragma warning disable CS0169

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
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

    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IndmConfirmationServiceCodeItem : Generic.GedmResource, IExportReference
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors

        public IndmConfirmationServiceCodeItem()
        {
            // Explicitly zero, which matches the int default, so new entries sort together until a
            // position is assigned.
            IndmSortSequence = 0;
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
        public int IndmSortSequence { get; set; }
        /// <summary>
        /// Navigation to the service code. Its id is stored separately in IndmServiceCodeId.
        /// </summary>
        public Generic.GedmLocalReference IndmServiceCode { get; set; }

        /// <summary>
        /// Id counterpart of IndmServiceCode, kept apart from the navigation property.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmServiceCodeId { get; set; }

        /// <summary>
        /// Foreign key to the owning allocation. The second Relationship argument must match the
        /// IndmServiceCodeList property name on IndmConfirmationResourceAllocation.
        /// </summary>
        [Relationship("IndmConfirmationResourceAllocation", "IndmServiceCodeList")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Back-reference to the owning allocation. It is left out of JSON so that an allocation
        /// serialized with its service-code list does not repeat itself in each entry.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        #endregion

        #region IExportReference implementation

        /// <summary>
        /// Returns null rather than an empty collection, so callers must treat null as no child
        /// rules.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => null;

        /// <summary>
        /// A new array is built on every call. Both rules use IndmConfirmationResourceAllocationId
        /// with isCollection true, one for each concrete allocation type, because either kind can
        /// own these entries.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new[]
        {
            new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation),
                "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationServiceCodeItem),
                isCollection: true),
            new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation),
                "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationServiceCodeItem),
                isCollection: true)
        };


        #endregion
    }
    #endregion
}

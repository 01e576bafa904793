/*
 * Defines the root process record of a confirmation. It links to a project order and a service
 * order, each through a key and a navigation property. GetChildItems makes those two orders its
 * children, GetParent reports no parent, and CanExport always allows export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }

        /// <summary>
        /// Unlike the links held by child records, this navigation property has no JsonIgnore, so
        /// it is serialized along with the header.
        /// </summary>
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Uses the three-argument rule form, naming the header as the related type. Each key
            // name is a property of the header.
            List<NavigationRule> nav = new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationHeader)),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationHeader)),
            };
            
               return nav;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Returns null rather than an empty collection, so callers walking up the tree must
            // treat null as having reached the top.
            return null;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}

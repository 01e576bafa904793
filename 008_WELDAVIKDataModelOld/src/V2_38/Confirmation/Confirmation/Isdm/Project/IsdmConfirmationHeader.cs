/*
 * Declares the root confirmation record, which links one project order and one service order by
 * string id and object, and supplies the navigation rules for reaching them.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project
{
    [CreateUpdate]
    [Schema("Confirmation")]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Both rules name an id property that lives on the header itself rather than on the
            // child, and they pass the header type with false.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder),"IsdmConfirmationProjectOrderId",
                    typeof(IsdmConfirmationHeader), false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder),"IsdmConfirmationServiceOrderId",
                    typeof(IsdmConfirmationHeader), false),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Returns null rather than an empty collection, so code walking upward must check for
            // null before iterating.
            return null;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}

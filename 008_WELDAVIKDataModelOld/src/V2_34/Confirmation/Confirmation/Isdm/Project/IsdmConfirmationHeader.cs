/*
 * Top of a confirmation tree. The header refers to at most one project order and one service order
 * by Id, reports no parent, and always passes the export check. Its child rules are keyed by the
 * header's own Id fields. The orders' GetParent rules use the same key names, so both directions
 * describe one link.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Confirmation (execution) project, service name IsdmConfirmationHeader
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    [HeaderAttribute]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        /// <summary>
        /// Project order id.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }

        /// <summary>
        /// Has no JsonIgnore, unlike the back-references on lower levels, so by default Newtonsoft
        /// writes the whole project order inside the header.
        /// </summary>
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// Service order id.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Both rules use the header's own Id fields as keys and pass false, which matches how each
        /// order's GetParent describes the same link.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationHeader),false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Returns null rather than an empty collection to mark the header as the root, so
            // callers of GetParent must check for null.
            return null;
        }

        public bool CanExport()
        {
            // Returns true unconditionally, so every header passes this export check whatever its
            // contents.
            return true;
        }
    }
}

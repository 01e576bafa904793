/*
 * Acts as the root record of an Isdm confirmation and points to one project order and one service
 * order through ids held on the header itself. GetChildItems sends navigation down to both orders,
 * and GetParent reports none.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader
    {
        [CompareIgnore]

        [ExportIgnore]
        public string IsdmConfirmationProjectOrderId { get; set; }
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        [CompareIgnore]

        [ExportIgnore]
        public string IsdmConfirmationServiceOrderId { get; set; }
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Each key named here is a property of this header and comes with this header's type
            // and a false flag, so each order is reached from the header's own id, not by a
            // back-reference on the order.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId),typeof(IsdmConfirmationHeader), false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId),typeof(IsdmConfirmationHeader), false)
            };
        }
        public ICollection<NavigationRule> GetParent()
        {
            // Null, not an empty collection, marks the top of the tree.
            return null;
        }
        public bool CanExport()
        {
            return true;
        }
    }
}

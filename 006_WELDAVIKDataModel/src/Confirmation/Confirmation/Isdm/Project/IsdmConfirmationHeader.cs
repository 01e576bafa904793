/*
 * Serves as the header of a confirmation process and holds optional links to one project order and
 * one service order. GetChildItems names both order types, with this class as the third argument
 * and false as the fourth. GetParent returns null, so no parent is reported above the header, and
 * CanExport always returns true.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;
using System.Collections.Generic;
using HeaderAttribute = WELDAVIK.DataModel.Domain.Attributes.HeaderAttribute;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        [ExportIgnore]
        [CompareIgnore]
        public string? IsdmConfirmationProjectOrderId { get; set; }

        public IsdmConfirmationProjectOrder? IsdmConfirmationProjectOrder { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string? IsdmConfirmationServiceOrderId { get; set; }

        public IsdmConfirmationServiceOrder? IsdmConfirmationServiceOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // The keys named here are the header's own properties, so the header points down to
            // its orders. The orders' GetParent names these same properties on
            // IsdmConfirmationHeader.
            return new List<NavigationRule>
            {
                new(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationHeader), false),
                new(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationHeader), false)
            };
        }

        public ICollection<NavigationRule>? GetParent()
        {
            // Callers must handle a null result here, not an empty collection.
            return null;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}

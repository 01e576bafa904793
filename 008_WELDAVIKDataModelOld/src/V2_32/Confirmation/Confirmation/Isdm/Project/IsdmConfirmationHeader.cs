/*
 * Describes the top confirmation record, which holds an optional id and navigation for a project
 * order and for a service order. GetChildItems points down to both order kinds, GetParent returns
 * null because nothing sits above it, and CanExport always allows export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        // POLIMORHIC
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmConfirmationProjectOrderId { get; set; }
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        // POLIMORHIC
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmConfirmationServiceOrderId { get; set; }
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Both rules pass false as the last argument, which matches the false in each order's own
        /// rule pointing back to this header.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationHeader), false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationHeader), false),
            };
        }

        /// <summary>
        /// Null, not an empty collection, so callers must check for null before they enumerate it.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public Boolean CanExport()
        {
            return true;
        }
    }
}

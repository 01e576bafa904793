/*
 * Top-level confirmation header holding optional links to a project order and a service order,
 * each as an Id plus object pair. Unlike the child types, its navigation objects carry no
 * JsonIgnore, so serializing the header writes the orders themselves.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }

        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Both rules pass false and name the header as the type holding the key, since both order
        /// Ids are properties of the header.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId),typeof(IsdmConfirmationHeader), false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId),typeof(IsdmConfirmationHeader), false)
            };
        }
        /// <summary>
        /// Returns null rather than an empty collection, so any code walking parents must check for
        /// null here.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}

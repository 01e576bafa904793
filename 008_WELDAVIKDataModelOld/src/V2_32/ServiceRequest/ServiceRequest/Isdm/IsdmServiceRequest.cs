using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Isdm
{
    /// <summary>
    /// Klasse für die Datenstruktur eines in Copro eingehenden Serviceauftrags 
    /// Beispiel:"BAPI_SERV_ORDER_CREATE"
    /// </summary>
    [EmployeeAttribute("IsdmEmployee")]
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
    {
        /// <summary>
        /// Der Ansprechpartner des Kunden des Serviceauftrags.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationContact IsdmContactPerson { get; set; }

        /// <summary>
        /// Der Kunde des Serviceauftrags.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        /// <summary>
        /// Der Mitarbeiter des Serviceauftrags.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        /// <summary>
        /// Das System des Serviceauftrags.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationSystem IsdmSystem { get; set; }

        /// <summary>
        /// Die Id des Ansprechpartners des Kunden des Serviceauftrags.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmContactPersonId { get; set; }

        /// <summary>
        /// Die Id des Kunden des Serviceauftrags.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCustomerId { get; set; }

        /// <summary>
        /// Die Id des Mitarbeiters des Serviceauftrags.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }

        /// <summary>
        /// Die Id des Systems des Serviceauftrags.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmSystemId { get; set; }

        /// <summary>
        /// Die Attachments des Serviceauftrags.
        /// </summary>
        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();

        /// <summary>
        /// Die Positionen des Serviceauftrags.
        /// </summary>
        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

        #region INavigationRules

        /// <summary>
        /// Attachments and items hang below the request, linked by their IsdmServiceRequestId; both
        /// rules pass true, unlike the header rule in GetParent.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequestAttachment), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
                new NavigationRule(typeof(IsdmServiceRequestItem), nameof(IsdmServiceRequestItem.IsdmServiceRequestId), true)
            };
        }

        /// <summary>
        /// Gibt die Liste der Verweise in der Datenhierarchie nach oben zurück.
        /// </summary>
        /// <returns><see cref="NavigationRule" /> or null if no NavigationRule exist</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The header sits above the request and holds the request id, so the rule names the
            // header's IsdmServiceRequestId and passes false.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequestHeader), nameof(IsdmServiceRequestHeader.IsdmServiceRequestId), false)
            };
        }

        #endregion

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public IsdmServiceRequest()
        {
        }
    }
}

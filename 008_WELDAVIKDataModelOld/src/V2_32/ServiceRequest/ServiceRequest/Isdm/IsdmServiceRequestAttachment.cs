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
    /// Das Datenobjekt des Attachments.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        /// <summary>
        /// Die Kategorie des Attachments.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }

        /// <summary>
        /// Id der Kategorie des Attachments.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// Die Id des ServiceAuftrages.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// Das Objekt des ServiceAuftrag des Attachments.
        /// </summary>
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        #region INavigationRules

        /// <summary>
        /// Attachments are leaves in the hierarchy, so null is returned instead of an empty list;
        /// callers must handle null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Gibt die Liste der Verweise in der Datenhierarchie nach oben zurück.
        /// </summary>
        /// <returns><see cref="NavigationRule" /> or null if no NavigationRule exist</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // Points up to the request through this attachment's own IsdmServiceRequestId; this
            // overload also names the child type explicitly.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestAttachment), true)
            };
        }

        #endregion

        /// <summary>
        /// Chains to the base constructor, which sets empty strings and the Template and External
        /// defaults.
        /// </summary>
        public IsdmServiceRequestAttachment() : base()
        {
        }
    }
}

/*
 * Concrete activity attachment linked to a file category and back to its owning IsdmActivity. The
 * Relationship attribute on IsdmActivityId names the IsdmActivity property and the activity's
 * IsdmDocuments collection. GetParent returns the matching rule and GetChildItems returns null,
 * which makes attachments the bottom of the activity chain.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        #region Relationships
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        [Relationship("IsdmActivity", "IsdmDocuments")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }

        /// <summary>
        /// JsonIgnore keeps Json.NET from following the back reference to the activity; when
        /// IsdmDocuments is also set, that reference would otherwise form a loop.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmActivity IsdmActivity { get; set; }
        #endregion

        #region Navigation Properties
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }
        #endregion

        #region INavigationRules Impl.
        public ICollection<NavigationRule> GetChildItems() { return null; }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityAttachment), true)
            };
        }
        #endregion
    }
}

/*
 * Concrete attachment that belongs to one IsdmActivity through IsdmActivityId and carries a file
 * category. GetChildItems returns null, and GetParent names IsdmActivity as parent via this type's
 * own IsdmActivityId.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        #region Foreign Keys
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// The Relationship attribute ties this key to the IsdmActivity navigation and to that
        /// activity's IsdmDocuments collection.
        /// </summary>
        [Relationship("IsdmActivity", "IsdmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmActivityId { get; set; }
        #endregion

        #region Relations
        /// <summary>
        /// JsonIgnore keeps this back reference out of JSON, so serializing an activity with its
        /// documents does not walk back into the activity.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmActivity IsdmActivity { get; set; }
        #endregion

        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
                    new NavigationRule(typeof(IsdmActivity), nameof(IsdmActivityId), typeof(IsdmActivityAttachment), true)
                };
        }

        #region Property One-to-One
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }
        #endregion
    }
}

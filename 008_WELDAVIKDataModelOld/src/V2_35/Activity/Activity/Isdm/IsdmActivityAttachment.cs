/*
 * Concrete activity attachment, linked back to IsdmActivity and to a file category from
 * configuration. GetParent names IsdmActivity as its parent through IsdmActivityId, and
 * GetChildItems returns null because no child rules exist. The Relationship attribute on
 * IsdmActivityId pairs the id with the IsdmActivity navigation and that activity's IsdmDocuments
 * collection.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        /// <summary>
        /// Back-reference excluded from JSON, comparison, export and navigation, so serializing an
        /// activity's documents does not loop back into the activity.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        [NavigationIgnore(true)]
        public IsdmActivity IsdmActivity { get; set; }
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
				new NavigationRule(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityAttachment), true  ),
		    };
        }

       
        /// <summary>
        /// This is the foreign key to IsdmActivity
        /// </summary>
        [Relationship(nameof(IsdmActivity), nameof(IsdmActivity.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmActivityId { get; set; }

        /// <summary>
        /// This is the category of an attachment file
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }

        /// <summary>
        /// This is the category reference id of an attachment
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }
    }
}

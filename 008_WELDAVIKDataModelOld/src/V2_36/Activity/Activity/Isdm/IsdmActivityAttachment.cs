/*
 * Attachment row owned by an IsdmActivity. IsdmActivityId is the foreign key that the Relationship
 * attribute ties to IsdmActivity.IsdmDocuments, and GetParent points back to the activity through
 * that same key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        [Relationship(nameof(IsdmActivity), nameof(Isdm.IsdmActivity.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }
        /// <summary>
        /// The back-reference is JsonIgnore, so serializing an activity with its documents does not
        /// loop back into the activity.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmActivity IsdmActivity { get; set; }

        /// <summary>
        /// Leaf of the graph: returns null rather than an empty collection, so callers must check
        /// for null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[] { new NavigationRule(typeof(IsdmActivity), nameof(IsdmActivityId), typeof(IsdmActivityAttachment), true) };
        }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }
    }
}

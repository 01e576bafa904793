/*
 * Concrete V2_38 attachment that belongs to an IsdmActivity through IsdmActivityId and adds a file
 * category reference. It has no children. Its parent rule points back to IsdmActivity as a
 * collection, matching the child rule in IsdmActivity.GetChildItems.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Isdm
{
    [Schema(nameof(V2_38.Activity))]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmCategoryId { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }

        /// <summary>
        /// The Relationship attribute names IsdmActivity and IsdmDocuments through nameof, so
        /// renaming either one updates the attribute at compile time.
        /// </summary>
        [Relationship(relatesTo: nameof(IsdmActivity), property: nameof(IsdmActivity.IsdmDocuments))]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmActivityId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this back-reference out of Newtonsoft output, so serializing an
        /// activity's IsdmDocuments does not recurse back into the activity.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore]
        [CompareIgnore]
        public IsdmActivity IsdmActivity { get; set; }

        /// <summary>
        /// Attachments are leaves of the activity chain, so this returns null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// The rule uses this class's own IsdmActivityId, with this class as navigationPropertyType
        /// and isCollection true. This describes the same key as the activity's child rule, seen
        /// from the attachment side.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                    navigationType: typeof(IsdmActivity),
                    navigationPropertyName: nameof(IsdmActivityId),
                    navigationPropertyType: typeof(IsdmActivityAttachment),
                    isCollection: true)
            };
        }
    }
}

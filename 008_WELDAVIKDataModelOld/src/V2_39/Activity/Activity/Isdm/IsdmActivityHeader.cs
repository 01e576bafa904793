/*
 * Header that owns one IsdmActivity, holds both its id and the object, and exposes the activity as
 * its only child for navigation.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader
    {
        #region Properties

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }

        /// <summary>
        /// Activity entity reference
        /// </summary>
        public IsdmActivity IsdmActivity { get; set; }
        #endregion

        #region Methods
        public ICollection<NavigationRule> GetChildItems()
        {
            // The child rule uses the key name IsdmActivityId, the same name the attachment rule
            // uses to reach IsdmActivity.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmActivity), nameof(IsdmActivityId), typeof(IsdmActivityHeader),
                    false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            // Always exportable, with no check on the activity's status.
            return true;
        }
        #endregion
    }
}

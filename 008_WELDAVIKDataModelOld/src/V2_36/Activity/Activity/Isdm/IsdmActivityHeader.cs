/*
 * Header at the top of the activity graph. It names IsdmActivity as its only child through the
 * IsdmActivityId key and has no parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader
    {
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule> { new NavigationRule(typeof(IsdmActivity), nameof(IsdmActivityId), typeof(IsdmActivityHeader), false) };
        }

        /// <summary>
        /// Null marks the top of the chain, so code walking upward must stop when it gets null.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }
        /// <summary>
        /// Returns true with no check on the header's state.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }

        public IsdmActivity IsdmActivity { get; set; }
    }
}

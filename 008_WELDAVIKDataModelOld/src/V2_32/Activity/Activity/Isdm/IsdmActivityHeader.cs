/*
 * Concrete header above one IsdmActivity, linked both as an object and by IsdmActivityId. Its
 * child rule names the activity by that key, it returns null as its parent, and CanExport is
 * always true.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader
    {
        #region Relationships
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }

        public IsdmActivity IsdmActivity { get; set; }
        #endregion

        #region INavigationRules Impl.
        public ICollection<NavigationRule> GetChildItems()
        {
            // Built fresh as a List on each call, unlike the fixed-size arrays that the activity's
            // own rules return.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent() { return null; }
        #endregion

        #region IExportReferenceHeader Impl.
        public bool CanExport()
        {
            return true;
        }
        #endregion
    }
}

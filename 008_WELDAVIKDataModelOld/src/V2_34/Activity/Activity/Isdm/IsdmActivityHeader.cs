/*
 * Concrete activity header that holds one IsdmActivity by key and by navigation property. Its only
 * child rule is that activity, GetParent returns null, and CanExport always returns true.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Indm;

namespace WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Isdm

{
    [Schema("Activity")]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        #region Foreign Keys
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }
        #endregion

        #region Relations
        public IsdmActivity IsdmActivity { get; set; }
        #endregion

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule> {
                new NavigationRule(typeof(IsdmActivity), nameof(IsdmActivityId), typeof(IsdmActivityHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }
        public bool CanExport()
        {
            return true;
        }
    }
}

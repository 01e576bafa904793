/*
 * Top-level V2_38 activity header that holds one IsdmActivity and its id, declares that activity
 * as its single child and has no parent. CanExport always returns true, unlike the vacation
 * request header, which checks its child's state.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Isdm
{
    [Schema(nameof(V2_38.Activity))]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader, INavigationRules
    {
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmActivityId { get; set; }

        public IsdmActivity IsdmActivity { get; set; }

        /// <summary>
        /// The rule is keyed on this header's IsdmActivityId, matching IsdmActivity.GetParent, with
        /// isCollection false.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(
                    navigationType: typeof(IsdmActivity),
                    navigationPropertyName: nameof(IsdmActivityId),
                    navigationPropertyType: typeof(IsdmActivityHeader),
                    isCollection: false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        #region Import and export logic
        /// <summary>
        /// Returns whether the entity can be exported.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }
        #endregion
    }
}

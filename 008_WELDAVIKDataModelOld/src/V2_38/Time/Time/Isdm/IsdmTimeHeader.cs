/*
 * Header that owns one IsdmTime, holds both its id and the object, and exposes that entry as its
 * only child for navigation.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Time.Time.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader, IExportReferenceHeader
    {
        #region Properties

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmTimeId { get; set; }

        public IsdmTime IsdmTime { get; set; }
        #endregion

        #region Methods
        public ICollection<NavigationRule> GetChildItems()
        {
            // Pairs with IsdmTime.GetParent: both rules use the key name IsdmTimeId.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmTime), nameof(IsdmTimeId)
                    , typeof(IsdmTimeHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            // Export is unconditional here, unlike the vacation request header, which holds export
            // back while the request is in Created.
            return true;
        }
        #endregion
    }
}

/*
 * Wraps one time entry as a header that holds the entry and its IsdmTimeId key. It reports the
 * entry as its only child, reached through that key, and it has no parent. CanExport returns true
 * whatever the header's state.
 */
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Time
{
    [Schema("Time")]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : BaseProcess, IExportReferenceHeader
    {
        public IsdmTime IsdmTime { get; set; }

        [CompareIgnore, ExportIgnore]
        public string IsdmTimeId { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule> { new NavigationRule(typeof(IsdmTime), nameof(IsdmTimeId), typeof(IsdmTimeHeader), false) };
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            return true;
        }
    }
}

/*
 * Concrete activity header that stores the id and navigation property of the IsdmActivity it
 * heads. It is always exportable and sits at the top of navigation with no parent.
 */
namespace WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Indm;
    using System.Collections.Generic;

    [Schema(GedmSchemaName.Activity)]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmActivityId { get; set; }
        /// <summary>
        /// Returns a new, mutable list on each call, holding one rule from IsdmActivity to this
        /// header through IsdmActivityId.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => new List<NavigationRule>{
            new NavigationRule(typeof(IsdmActivity), nameof(this.IsdmActivityId), typeof(IsdmActivityHeader), false)
        };
        public ICollection<NavigationRule> GetParent() => null;
        public bool CanExport() => true;
        public IsdmActivity IsdmActivity { get; set; }
    }
}

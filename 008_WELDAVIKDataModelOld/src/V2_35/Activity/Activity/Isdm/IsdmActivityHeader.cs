using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Isdm
{
    /// <summary>
    /// Header entity at the top of the activity tree; it has no parent and is always exportable.
    /// </summary>
    [Schema("Activity")]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : IndmActivityHeader, IExportReferenceHeader
    {
        /// <summary>
        /// The single child is the activity, joined on IsdmActivityId.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>() {
				new NavigationRule(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityHeader), false  )
			};
        }
        /// <summary>
        /// Export is never refused for this header type.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }

        /// <summary>
        /// Null marks this type as a root with no parent.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }
        /// <summary>
        /// This is the reference to activity the header belongs to
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmActivityId { get; set; }

        /// <summary>
        /// This is the activity the header belongs to
        /// </summary>
        public IsdmActivity IsdmActivity { get; set; }

    }
}

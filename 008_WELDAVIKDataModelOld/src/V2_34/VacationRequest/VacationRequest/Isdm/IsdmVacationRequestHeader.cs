/*
 * Vacation request header whose navigation rules name IsdmVacationRequest as its single child
 * type, joined on IsdmVacationRequestId, and give it no parent. CanExport returns true
 * unconditionally, so every header of this type counts as exportable.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
	[CreateUpdate]
	[Header]
	public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader
    {
        public ICollection<NavigationRule> GetChildItems()
		{
			return new List<NavigationRule>() {
				new NavigationRule(typeof(IsdmVacationRequest), "IsdmVacationRequestId", typeof(IsdmVacationRequestHeader), false  )
			};
		}
		public bool CanExport()
		{
			return true;
		}

        public ICollection<NavigationRule> GetParent()
        {
            // Null here means the header has no parent rule.
            return null;
        }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmVacationRequestId { get; set; }

        /// <summary>
        /// Navigation object for the request that IsdmVacationRequestId identifies.
        /// </summary>
        public IsdmVacationRequest IsdmVacationRequest { get; set; }

    }
}

/*
 * Concrete vacation request linked to an employee resource and a vacation type from configuration.
 * Each link is an object marked DoNotInsert and DoNotRemove plus a string id kept out of
 * comparison and export. Its navigation rules give it no child items and one parent,
 * IsdmVacationRequestHeader, reached through IsdmVacationRequestId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Indm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Isdm
{
    [Employee("IsdmEmployee")]
	[Schema("VacationRequest")]
	[CreateUpdate]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
	{
        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null, not an empty collection, to report that there are no child items.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
				new NavigationRule(typeof(IsdmVacationRequestHeader), "IsdmVacationRequestId" , false),
		    };
        }

		[DoNotRemove]
		[DoNotInsert]
		public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        [DoNotRemove]
		[DoNotInsert]
		public IsdmConfigurationVacationType IsdmVacationType { get; set; }
		[CompareIgnore]
		[ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IsdmVacationTypeId { get; set; }
    }
}

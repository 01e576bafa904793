/*
 * Abstract employee resource with name, department, login and account details. Its contact is kept
 * both as a GedmLocalReference and as the string IndmContactId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationEmployeeResource : GedmResource
    {
        protected IndmConfigurationEmployeeResource()
        {
            // Last name and login start empty; first name, department and account text start null.
            IndmLastName = string.Empty;
            IndmLogin = string.Empty;
        }

        public string IndmAccountInformation { get; set; }
        public GedmLocalReference IndmContact { get; set; }
        public string IndmDepartment { get; set; }
        public string IndmFirstName { get; set; }
        public string IndmLastName { get; set; }
        public string IndmLogin { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IndmContactId { get; set; }
    }
}

/*
 * Abstract employee configuration resource with name, login, department and account text. It holds
 * its contact link in two forms: a GedmLocalReference and a string id marked as referencing
 * IsdmConfigurationContact. That id is left out of export and comparison, so only the
 * GedmLocalReference form counts in those.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationEmployeeResource : GedmResource, IConfigurationData
    {
        /// <summary>
        /// Only last name and login start empty. First name, department, account information and
        /// both contact fields remain null.
        /// </summary>
        protected IndmConfigurationEmployeeResource()
        {
            IndmLastName = string.Empty;
            IndmLogin = string.Empty;
        }

        public string IndmAccountInformation { get; set; }

        public GedmLocalReference IndmContact { get; set; }

        public string IndmDepartment { get; set; }

        public string IndmFirstName { get; set; }

        public string IndmLastName { get; set; }

        public string IndmLogin { get; set; }

        [ExportIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        [CompareIgnore]
        public string IndmContactId { get; set; }
    }
}

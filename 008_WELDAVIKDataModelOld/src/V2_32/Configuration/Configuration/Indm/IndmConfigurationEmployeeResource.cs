/*
 * Abstract employee resource with name, login, department and account text, plus a reference to a
 * contact. The constructor makes the last name and login empty strings. The first name, department
 * and account information start as null.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_32.Generic;

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationEmployeeResource : GedmResource
    {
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

        /// <summary>
        /// Id that goes with the IndmContact reference. It is marked CompareIgnore and
        /// ExportIgnore(true), like the other reference ids in these types.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmContactId { get; set; }
    }
}

/*
 * Abstract employee resource on GedmResource with name, login, department and account strings. It
 * holds a contact link two ways: IndmContact as a GedmLocalReference, and IndmContactId as a
 * string whose Reference points at IsdmConfigurationContact.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationEmployeeResource : GedmResource,
        IConfigurationData
    {
        /// <summary>
        /// Only IndmLastName and IndmLogin start empty; IndmFirstName, IndmDepartment,
        /// IndmAccountInformation and IndmContact start null.
        /// </summary>
        protected IndmConfigurationEmployeeResource()
        {
            IndmLastName = string.Empty;
            IndmLogin = string.Empty;
        }

        public string IndmAccountInformation
        {
            get;
            set;
        }

        public GedmLocalReference IndmContact
        {
            get;
            set;
        }

        public string IndmDepartment
        {
            get;
            set;
        }

        public string IndmFirstName
        {
            get;
            set;
        }

        public string IndmLastName
        {
            get;
            set;
        }

        public string IndmLogin
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class keeps this id and IndmContact in step; each is set separately.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(Isdm.IsdmConfigurationContact))]
        public string IndmContactId
        {
            get; set;
        }
    }
}

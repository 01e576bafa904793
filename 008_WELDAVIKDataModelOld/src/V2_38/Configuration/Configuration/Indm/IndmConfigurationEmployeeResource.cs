/*
 * Abstract employee record with a department, first and last name, login, account text and a link
 * to a contact. The constructor sets only the last name and login to empty, so the other strings
 * start null. The contact appears both as IndmContact and as IndmContactId, whose attribute names
 * IsdmConfigurationContact as the target type.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationEmployeeResource : GedmResource, IConfigurationData
    {
        protected IndmConfigurationEmployeeResource()
        {
            IndmLastName = string.Empty;
            IndmLogin = string.Empty;
        }

        /// <summary>
        /// Stored as free text; nothing in this type parses or checks it.
        /// </summary>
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

        [Reference(typeof(IsdmConfigurationContact))]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmContactId
        {
            get;
            set;
        }
    }
}

/*
 * Abstract contact record holding names, company, address parts, phone numbers, e-mail, geo code
 * and login as plain strings, with no validation or formatting. The constructor sets only
 * IndmFullName and IndmLastName to empty; every other string starts null, so readers must allow
 * null for those. Alongside Schema and CreateUpdate, it also carries the IsFiltered attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationContact : GedmResource, IConfigurationData
    {
        protected IndmConfigurationContact()
        {
            IndmFullName = string.Empty;
            IndmLastName = string.Empty;
        }

        public string IndmCity
        {
            get;
            set;
        }

        public string IndmCompanyName
        {
            get;
            set;
        }

        public string IndmCountry
        {
            get;
            set;
        }

        public string IndmEMail
        {
            get;
            set;
        }

        public string IndmFirstName
        {
            get;
            set;
        }

        /// <summary>
        /// The full name is stored on its own and is not built from IndmFirstName and IndmLastName.
        /// Nothing here keeps the three values consistent.
        /// </summary>
        public string IndmFullName
        {
            get;
            set;
        }

        public string IndmGeoCode
        {
            get;
            set;
        }

        public string IndmLastName
        {
            get;
            set;
        }

        public string IndmMobile
        {
            get;
            set;
        }

        public string IndmPhone
        {
            get;
            set;
        }

        public string IndmPostCode
        {
            get;
            set;
        }

        public string IndmStreet
        {
            get;
            set;
        }

        public string IndmLogin
        {
            get;
            set;
        }
    }
}

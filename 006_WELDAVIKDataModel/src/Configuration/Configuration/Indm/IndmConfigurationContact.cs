/*
 * Abstract configuration contact that holds name, company, address, email, phone, mobile, geo code
 * and login as plain strings. Unlike its sibling types, it is also marked IsFiltered. The
 * protected constructor sets only the full and last names to empty. Every other string, including
 * first name and email, stays null until a caller or deserializer sets it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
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

        public string IndmCity { get; set; }

        public string IndmCompanyName { get; set; }

        public string IndmCountry { get; set; }

        public string IndmEMail { get; set; }

        public string IndmFirstName { get; set; }

        public string IndmFullName { get; set; }

        public string IndmGeoCode { get; set; }

        public string IndmLastName { get; set; }

        public string IndmMobile { get; set; }

        public string IndmPhone { get; set; }

        public string IndmPostCode { get; set; }

        public string IndmStreet { get; set; }

        public string IndmLogin { get; set; }
    }
}

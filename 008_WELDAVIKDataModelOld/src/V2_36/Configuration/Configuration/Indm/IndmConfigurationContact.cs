/*
 * Abstract contact resource, marked IsFiltered, that holds name, address, phone, e-mail and login
 * details as plain strings.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationContact : GedmResource
    {
        protected IndmConfigurationContact()
        {
            // Only the full and last names start as empty text. Every other string here starts
            // null, so code reading city, e-mail or login must allow for null.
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

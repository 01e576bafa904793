/*
 * Abstract contact record on GedmResource, marked IsFiltered, holding name, address, phone, email,
 * geo code and login strings. Its protected constructor sets IndmFullName and IndmLastName to
 * empty strings, while every other string property starts null.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationContact : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationContact()
        {
            // Only these two are non-null on a new instance, so code reading IndmFirstName,
            // IndmCity or the other strings must handle null.
            IndmFullName = string.Empty;
            IndmLastName = string.Empty;
        }
        public string IndmCity {
            get;
            set;
        }

        public string IndmCompanyName {
            get;
            set;
        }

        public string IndmCountry {
            get;
            set;
        }

        public string IndmEMail {
            get;
            set;
        }

        public string IndmFirstName {
            get;
            set;
        }

        /// <summary>
        /// IndmFullName is stored on its own and isn't computed from IndmFirstName and IndmLastName
        /// in this class.
        /// </summary>
        public string IndmFullName {
            get;
            set;
        }

        public string IndmGeoCode {
            get;
            set;
        }

        public string IndmLastName {
            get;
            set;
        }

        public string IndmMobile {
            get;
            set;
        }

        public string IndmPhone {
            get;
            set;
        }

        public string IndmPostCode {
            get;
            set;
        }

        public string IndmStreet {
            get;
            set;
        }

        public string IndmLogin { get; set; }
    }
}

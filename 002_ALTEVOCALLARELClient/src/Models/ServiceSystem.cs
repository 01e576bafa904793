/*
 * Holds a service system with its identifying data, a location id and an address, as a bindable
 * entity. Street, City and PostCode share one change callback that also raises CityAndPostCode and
 * FullAddress, the two strings built from them on each read. ComboboxDisplayValue is also computed
 * on each read, and Contacts is a plain auto-property.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ServiceSystem : BaseEntity, IServiceSystem
    {
        #region Properties

        private string _name;
        private string _reference;
        private string _serialNumber;
        private string _note;
        private string _locationId;
        private string _street;
        private string _city;
        private string _postCode;
        private string _companyName;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public string Reference
        {
            get => _reference;
            set => SetProperty(ref _reference, value);
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }
        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        public string LocationId
        {
            get => _locationId;
            set => SetProperty(ref _locationId, value);
        }

        public string Street
        {
            get => _street;
            set => SetProperty(ref _street, value, RaiseAddressChanged);
        }

        public string City
        {
            get => _city;
            set => SetProperty(ref _city, value, RaiseAddressChanged);
        }

        public string PostCode
        {
            get => _postCode;
            set => SetProperty(ref _postCode, value, RaiseAddressChanged);
        }

        /// <summary>
        /// Returns City alone when PostCode is null or empty, else PostCode, a space and City, e.g.
        /// "8010" and "Town" give "8010 Town".
        /// </summary>
        public string CityAndPostCode
        {
            get
            {
                if (string.IsNullOrEmpty(PostCode))
                    return City;
                else
                    return PostCode + " " + City;
            }
        }
        public string FullAddress
        {
            get
            {
                // Each part is appended and followed by its separator only when non-empty, and
                // null parts append nothing: Street "Main 1", empty PostCode and City "Town" give
                // "Main 1, Town"; all three null give an empty string.
                string address = string.Empty;
                address += Street;
                if (!string.IsNullOrEmpty(Street))
                {
                    address += ", ";
                }
                address += PostCode;
                if (!string.IsNullOrEmpty(PostCode))
                {
                    address += " ";
                }
                address += City;
                return address;
            }
        }

        public List<IContact> Contacts { get; set; }
        /// <summary>
        /// Needed because CityAndPostCode and FullAddress have no fields; without these raises a
        /// view bound to them would keep the old address.
        /// </summary>
        private void RaiseAddressChanged()
        {
            RaisePropertyChanged(nameof(CityAndPostCode));
            RaisePropertyChanged(nameof(FullAddress));
        }

        /// <summary>
        /// Property to display the value within the combobox
        /// </summary>
        public string ComboboxDisplayValue
        {
            get
            {
                // A null Reference or Name appears as empty, e.g. Reference "S1" and Name "Pump"
                // give "S1 - Pump".
                return this.Reference + " - " + this.Name;
            }
        }
        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }

        #endregion
    }
}

/*
 * Bindable contact whose stored names, company, address and phone fields feed several computed
 * display properties. The stored setters pass callbacks to SetProperty, and these raise change
 * notifications for the computed properties that read the field. Prism runs the callback only when
 * the value actually changes. The address fields share RaiseAddressChanged. Every computed string
 * is rebuilt on each read, and nothing is cached.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Extensions;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Contact : BaseEntity, IContact
    {
        private string _localId;

        public string LocalId
        {
            get { return _localId; }
            set { SetProperty(ref _localId, value); }
        }

        private string _globalId;

        public string GlobalId
        {
            get { return _globalId; }
            set { SetProperty(ref _globalId, value); }
        }

        private string _city;

        public string City
        {
            get { return _city; }
            // Changes to any address part reach the combined address strings through
            // RaiseAddressChanged.
            set { SetProperty(ref _city, value, RaiseAddressChanged); }
        }

        private string _country;

        public string Country
        {
            get { return _country; }
            set { SetProperty(ref _country, value, RaiseAddressChanged); }
        }

        private string _company;

        public string Company
        {
            get { return _company; }
            set
            {
                // Company is re-raised for the name-based display properties, since
                // CompanyOrFullName falls back to it.
                SetProperty(ref _company, value, 
                    () =>
                    {
                        RaisePropertyChanged(nameof(ListDisplayName));
                        RaisePropertyChanged(nameof(CompanyOrFullName));
                        RaisePropertyChanged(nameof(IsPerson));
                    });
            }
        }

        /// <summary>
        /// The empty default makes HasEmail false before any assignment.
        /// </summary>
        private string _email = string.Empty;

        public string Email
        {
            get { return _email; }
            set 
            { 
                SetProperty(ref _email, value, ()=>
                    {
                        RaisePropertyChanged(nameof(HasEmail));
                    });
            }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                SetProperty(ref _firstName, value, 
                    () =>
                    {
                        RaisePropertyChanged(nameof(ListDisplayName));
                        RaisePropertyChanged(nameof(CompanyOrFullName));
                        RaisePropertyChanged(nameof(IsPerson));
                    });
            }
        }

        private string _lastName;

        public string LastName
        {
            get { return _lastName; }
            set
            {
                SetProperty(ref _lastName, value, 
                    () =>
                    {
                        RaisePropertyChanged(nameof(ListDisplayName));
                        RaisePropertyChanged(nameof(CompanyOrFullName));
                        RaisePropertyChanged(nameof(IsPerson));
                    });
            }
        }

        /// <summary>
        /// FullName is stored on its own and is not derived from FirstName or LastName.
        /// </summary>
        private string _fullName;

        public string FullName
        {
            get { return _fullName; }
            set
            {
                SetProperty(ref _fullName, value, 
                    () =>
                    {
                        RaisePropertyChanged(nameof(CompanyOrFullName));
                        RaisePropertyChanged(nameof(IsPerson));
                    });
            }
        }

        /// <summary>
        /// The empty default makes HasMobilePhone false until a number is set.
        /// </summary>
        private string _mobile = string.Empty;
        public string Mobile
        {
            get { return _mobile; }
            set
            {
                // PhoneNumber prefers Mobile, so a change here can change which number it shows.
                SetProperty(ref _mobile, value, 
                    () =>
                    {
                        RaisePropertyChanged(nameof(PhoneNumber));
                        RaisePropertyChanged(nameof(HasMobilePhone));
                    });
            }
        }

        private string _phone = string.Empty;

        public string Phone
        {
            get { return _phone; }
            set
            {
                SetProperty(ref _phone, value, 
                    () =>
                    {
                        RaisePropertyChanged(nameof(PhoneNumber));
                        RaisePropertyChanged(nameof(HasPhone));
                    });
            }
        }

        private string _postCode;

        public string PostCode
        {
            get { return _postCode; }
            set { SetProperty(ref _postCode, value, RaiseAddressChanged); }
        }

        private string _street;

        public string Street
        {
            get { return _street; }
            set { SetProperty(ref _street, value, RaiseAddressChanged); }
        }



        public string PhoneNumber
        {
            // The mobile number wins whenever it is non-empty. For example, Mobile "" and Phone
            // "123" give "123".
            get { return !string.IsNullOrEmpty(Mobile) ? Mobile : Phone; }
        }

        public string PostCodeAndCity
        {
            // For example, PostCode "1000" and City "Town" give "1000 Town". With no post code
            // only the city is returned, and a null City gives "".
            get { return !string.IsNullOrEmpty(PostCode) ? ($"{PostCode} {City}") : $"{City}"; }
        }

        public string FullAddress
        {
            get
            {
                // Null parts add nothing to the string. Each separator depends only on the part
                // before it, except the comma before Country, which needs both City and Country.
                // For example, "Main 1", "", "Town", "X" give "Main 1, Town, X".
                string result = string.Empty;
                result += Street;
                result += !string.IsNullOrEmpty(Street) ? ", " : string.Empty;
                result += PostCode;  
                result += !string.IsNullOrEmpty(PostCode) ? " " : string.Empty;
                result += City;
                result += !string.IsNullOrEmpty(City) && !string.IsNullOrEmpty(Country) ? ", " : string.Empty;
                result += Country;
                return result;
            }
        }

        public string FullData
        {
            get
            {
                // Company, FullAddress and FullName are joined, and a comma is added after each
                // non-empty leading part.
                string result = string.Empty;
                result += Company;
                result += !string.IsNullOrEmpty(Company) ? ", " : string.Empty;
                result += FullAddress;
                result += !string.IsNullOrEmpty(FullAddress) ? ", " : string.Empty;
                result += FullName;
                return result;
            }
        }

        public string CompanyAddress
        {
            get
            {
                // A comma is added only when both sides are non-empty. For example, Company "Acme"
                // and FullAddress "Main 1, Town" give "Acme, Main 1, Town".
                string result = string.Empty;
                result += Company;
                result += !string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(FullAddress) ? ", " : string.Empty;
                result += FullAddress;
                return result;
            }
        }

        /// <summary>
        /// ListDisplayName is raised here too, because it falls back to CompanyAddress when no
        /// names are set.
        /// </summary>
        private void RaiseAddressChanged()
        {
            RaisePropertyChanged(nameof(PostCodeAndCity));
            RaisePropertyChanged(nameof(FullAddress));
            RaisePropertyChanged(nameof(CompanyAddress));
            RaisePropertyChanged(nameof(ListDisplayName));
        }

        public string ListDisplayName
        {
            get
            {
                // Names appear last name first. With both names blank the interpolation yields "
                // ", which counts as whitespace, so the company-and-address text is used instead.
                // For example, LastName "Doe" and no first name give "Doe ".
                string result = $"{LastName} {FirstName}";
                if(result.IsNullOrWhiteSpace())
                {
                    result = $"{CompanyAddress ?? ""}"; 
                }
                return result?? string.Empty;
            }
        }

        public string CompanyOrFullName
        {
            get 
            { 
                // The rule matches ListDisplayName, but the fallback is Company alone. FullName is
                // not read here.
                string result = $"{LastName} {FirstName}";
                if (result.IsNullOrWhiteSpace())
                {
                    result = $"{Company ?? ""}";
                }
                return result ?? string.Empty;
            }
            
        }

        public bool HasMobilePhone
        {
            // The check uses IsNullOrEmpty, so a whitespace-only number still counts as present.
            get { return !string.IsNullOrEmpty(Mobile); }
        }
        
        public bool HasPhone
        {
            get
            {
                return !Phone.IsNullOrEmpty();
            }
        }

        public bool HasEmail
        {
            get { return !Email.IsNullOrEmpty(); }
        }

        public bool IsPerson
        {
            // A contact counts as a person when any of the three name fields has visible text.
            // Company is not consulted.
            get { return !FirstName.IsNullOrWhiteSpace() || !LastName.IsNullOrWhiteSpace() || !FullName.IsNullOrWhiteSpace(); }
        }
    }
}

/*
 * Bindable employee record holding login, names, identifiers and account details. FullName is
 * computed from the first and last names and falls back to the login, and each name setter raises
 * a FullName change so bound views refresh.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Employee : BaseEntity, IEmployee
    {
        private string _login;
        public string Login
        {
            get { return _login; }
            set { SetProperty(ref _login, value); }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value, () => RaisePropertyChanged(nameof(FullName))); }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value, () => RaisePropertyChanged(nameof(FullName))); }
        }

        private string _GedmLocalId;
        public string GedmLocalId
        {
            get { return _GedmLocalId; }
            set { SetProperty(ref _GedmLocalId, value); }
        }

        private string _globalId;
        /// <summary>
        /// This public name is backed by the field _globalId.
        /// </summary>
        public string GedmGlobalId
        {
            get { return _globalId; }
            set { SetProperty(ref _globalId, value); }
        }

        private string _accountInformation;

        public string AccountInformation
        {
            get { return _accountInformation; }
            set { SetProperty(ref _accountInformation, value); }
        }

        private string _contactId;

        public string ContactId
        {
            get { return _contactId; }
            set { SetProperty(ref _contactId, value); }
        }

        public string FullName
        {
            get 
            {
                // A space is added only when both names are non-empty. For example, FirstName
                // "Ann" and LastName null give "Ann", while "Ann" and "Lee" give "Ann Lee".
                string fullName = $"{FirstName}{(!FirstName.IsNullOrEmpty() && !LastName.IsNullOrEmpty() ? " " : "")}{LastName}";
                // When both names are blank the login is shown instead, and that can itself be
                // null.
                if(fullName.IsNullOrWhiteSpace())
                {
                    return Login;
                }
                return fullName;

            }
        }
    }
}

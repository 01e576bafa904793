/*
 * Bindable user profile with names, a photo path and a photo download flag. Equality and hashing
 * rest on Id alone, so two instances with the same Id but different names compare equal. Changing
 * Id after the object is placed in a hash-based collection changes its hash.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class UserInfo : BindableBase
    {
        private string _id;
        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        private string _fullName;
        public string FullName
        {
            get { return _fullName; }
            set { SetProperty(ref _fullName, value); }
        }

        private string _photoPath;
        public string PhotoPath
        {
            get { return _photoPath; }
            set { SetProperty(ref _photoPath, value); }
        }

        private bool _downloadPhoto;
        public bool DownloadPhoto
        {
            get { return _downloadPhoto; }
            set { SetProperty(ref _downloadPhoto, value); }
        }

        public override bool Equals(object obj)
        {
            UserInfo other = obj as UserInfo;
            if (other == null)
            {
                return false;
            }
            // Names and photo fields are ignored here, and two null Ids count as equal.
            return Id == other.Id;
        }

        public override int GetHashCode()
        {
            // A null Id leaves the hash at 17, so every instance without an Id lands in the same
            // bucket.
            int hash = 17;
            if (Id != null) hash = hash * 23 + Id.GetHashCode();
            return hash;
        }

    }
}

/*
 * Bindable vacation type whose identity is its Id alone. Equals ignores Name, so two instances
 * with the same Id but different names compare equal, and two with a null Id also compare equal.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using Prism.Mvvm;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Attendance
{
    public class VacationType : BindableBase, IVacationType, IEquatable<IVacationType>
    {
        private string _id;
        private string _name;
        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public bool Equals(IVacationType other)
        {
            if (other == null)
                return false;

            if (Id != other.Id)
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            return (obj is IVacationType other && Equals(other));
        }

        /// <summary>
        /// Hashes only Id, to match Equals. The result is 17 when Id is null, otherwise 17 * 7 +
        /// Id's hash, that is 119 plus it.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            if (Id != null)
                hash = hash * 7 + Id.GetHashCode();

            return hash;
        }
    }
}

/*
 * Cost type model on Prism's BindableBase, whose SetProperty assigns the value and raises
 * PropertyChanged only when it differs. Identity is Id alone: Equals and GetHashCode ignore Name,
 * LocalId and GlobalId, so two cost types with the same Id but different names are equal.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using Prism.Mvvm;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Expenses
{
    public class CostType : BindableBase, ICostType
    {
        #region Private Fields

        private string _id;
        private string _name;
        private string _localId;
        private string _globalId;

        #endregion Private Fields

        #region Public Properties
        public string Id
        {
            get => _id;
            set
            {
                SetProperty(ref _id, value);
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
            }
        }

        public string LocalId
        {
            get => _localId;
            set
            {
                SetProperty(ref _localId, value);
            }
        }

        public string GlobalId
        {
            get => _globalId;
            set
            {
                SetProperty(ref _globalId, value);
            }
        }
        #endregion Public Properties

        #region Interface Implementation or overrides

        /// <summary>
        /// Accepts any ICostType implementation, not just CostType; two items with a null Id are
        /// equal.
        /// </summary>
        public bool Equals(ICostType other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.Id != other.Id)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            // Uses as ICostType, so any object implementing the interface can compare equal to
            // this one.
            var p = obj as ICostType;
            return p != null && this.Equals(p);
        }

        /// <summary>
        /// A null Id leaves the hash at 17; otherwise it is 17 * 7 = 119 plus the Id's hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            if (Id != null)
            {
                hash = hash * 7 + this.Id.GetHashCode();
            }

            return hash;
        }

        #endregion Interface Implementation or overrides
    }
}

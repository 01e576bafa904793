/*
 * Bindable pick-list option with a display Value and a SortSequence; CheckListItem keeps these in
 * PickListItems and SelectedPickItem. Equality uses Id, Value and SortSequence, and GetHashCode
 * mixes the same three, skipping a null Id or Value.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Models.Checklist
{
    public class PickListItem : BaseEntity, IEquatable<PickListItem>
    {
        #region Private Fields

        private int _sortSequence;
        private string _value;

        #endregion Private Fields

        #region Public Properties
        public int SortSequence
        {
            get => _sortSequence;
            set
            {
                SetProperty(ref _sortSequence, value);
            }
        }

        public string Value
        {
            get => _value;
            set
            {
                SetProperty(ref _value, value);
            }
        }
        #endregion Public Properties

        #region Interface Implementation or overrides

        /// <summary>
        /// The Value comparison is ordinal and case-sensitive; two options with null Id and null
        /// Value are equal when their SortSequence matches.
        /// </summary>
        public bool Equals(PickListItem other)
        {
            if (other == null)
            {
                return false;
            }
            if (Id != other.Id)
            {
                return false;
            }

            if (Value != other.Value)
            {
                return false;
            }

            if (SortSequence != other.SortSequence)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            var p = obj as PickListItem;
            return (p != null) && Equals(p);
        }

        public override int GetHashCode()
        {
            int hash = 17;

            if (Id != null)
            {
                hash = hash * 7 + Id.GetHashCode();
            }

            if (Value != null)
            {
                hash = hash * 7 + Value.GetHashCode();
            }

            // int.GetHashCode returns the number itself, so with Id and Value null and
            // SortSequence 2 the result is 17 * 7 + 2 = 121.
            hash = hash * 7 + SortSequence.GetHashCode();

            return hash;
        }

        #endregion Interface Implementation or overrides
    }
}

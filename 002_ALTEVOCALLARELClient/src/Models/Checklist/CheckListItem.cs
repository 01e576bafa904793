/*
 * Bindable checklist entry that can point to an IOrderItem; its plain properties store values
 * through SetProperty from BaseEntity. Note is the one setter with extra rules: switching between
 * two blank values is ignored, and any real change also sets IsNoteChanged. GroupDisplayName
 * derives a label from GroupId and GroupDescription. Equals and GetHashCode cover the scalar
 * properties, IsNoteChanged and SelectedPickItem but not OrderItem or PickListItems, so two items
 * that differ only in those compare equal.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Checklist
{
    public class CheckListItem : BaseEntity, IEquatable<CheckListItem>
    {
        #region Private Fields

        /// <summary>
        /// Set to true by the Note setter on every real change; within this class only the
        /// IsNoteChanged setter can set it back to false.
        /// </summary>
        private bool _isNoteChanged;
        private IOrderItem _orderItem;
        private string _headerLine;
        private string _resourceAllocationId;
        private string _note;
        private IndmChecklistItemType _inputType;
        private int _sortSequence;
        private bool _isDone;
        /// <summary>
        /// Three states: true, false and null; Equals treats null as its own value, and GetHashCode
        /// skips the field when it is null.
        /// </summary>
        private bool? _isAccomplished;
        private bool _isMandatory;
        private IndmUsageType _usageType;
        private string _volumeUnit;
        private PickListItem _selectedPickItem;
        private string _groupId;
        private string _groupDescription;
        private string _remark;

        /// <summary>
        /// Writable from outside, so callers can reset the flag; because it takes part in Equals
        /// and GetHashCode, changing it changes the equality and hash of an item already stored in
        /// a hashed collection.
        /// </summary>
        public bool IsNoteChanged
        {
            get => _isNoteChanged;
            set
            {
                SetProperty(ref _isNoteChanged, value);
            }
        }

        #endregion Private Fields

        #region Public Constructors

        public CheckListItem() { }
        /// <summary>
        /// Writes the backing field directly, so IsNoteChanged stays false and SetProperty is not
        /// called for Note.
        /// </summary>
        public CheckListItem(string note)
        {
            _note = note;
        }

        #endregion Public Constructors

        #region Public Properties

        public IOrderItem OrderItem
        {
            get => _orderItem;
            set
            {
                SetProperty(ref _orderItem, value);
            }
        }

        public string HeaderLine
        {
            get => _headerLine;
            set
            {
                SetProperty(ref _headerLine, value);
            }
        }

        public string ResourceAllocationId
        {
            get => _resourceAllocationId;
            set
            {
                SetProperty(ref _resourceAllocationId, value);
            }
        }

        public string Note
        {
            get => _note;
            set
            {
                // Going from null to an empty or whitespace note, or back, counts as no change:
                // the setter returns early and keeps the old blank value, so IsNoteChanged is not
                // set.
                if (_note.IsNullOrWhiteSpace() && value.IsNullOrWhiteSpace())
                {
                    return;
                }
                
                // String != is an ordinal, case-sensitive comparison, so changing only letter case
                // or trailing spaces counts as a change.
                if (_note != value)
                {
                    SetProperty(ref _note, value);
                    // Assigns the field, not the IsNoteChanged property, so the flag is updated
                    // without passing through that property's setter.
                    _isNoteChanged = true;
                }
            }
        }

        public IndmChecklistItemType InputType
        {
            get => _inputType;
            set
            {
                SetProperty(ref _inputType, value);
            }
        }

        public int SortSequence
        {
            get => _sortSequence;
            set
            {
                SetProperty(ref _sortSequence, value);
            }
        }

        public bool IsDone
        {
            get => _isDone;
            set
            {
                SetProperty(ref _isDone, value);
            }
        }

        public bool? IsAccomplished
        {
            get => _isAccomplished;
            set
            {
                SetProperty(ref _isAccomplished, value);
            }
        }

        public bool IsMandatory
        {
            get => _isMandatory;
            set
            {
                SetProperty(ref _isMandatory, value);
            }
        }

        public IndmUsageType UsageType
        {
            get => _usageType;
            set
            {
                SetProperty(ref _usageType, value);
            }
        }

        public string VolumeUnit
        {
            get => _volumeUnit;
            set
            {
                SetProperty(ref _volumeUnit, value);
            }
        }

        /// <summary>
        /// Starts as an empty collection, so it is non-null until a caller assigns null; Equals and
        /// GetHashCode ignore its contents.
        /// </summary>
        private ObservableCollectionExt<PickListItem> _pickListItems = new ObservableCollectionExt<PickListItem>();

        public ObservableCollectionExt<PickListItem> PickListItems
        {
            get => _pickListItems;
            set
            {
                SetProperty(ref _pickListItems, value);
            }
        }


        public PickListItem SelectedPickItem
        {
            get => _selectedPickItem;
            set
            {
                SetProperty(ref _selectedPickItem, value);
            }
        }


        public string GroupId
        {
            get => _groupId;
            set
            {
                SetProperty(ref _groupId, value);
            }
        }

        public string GroupDescription
        {
            get => _groupDescription;
            set
            {
                SetProperty(ref _groupDescription, value);
            }
        }


        /// <summary>
        /// A blank GroupId gives GroupDescription or an empty string; a blank GroupDescription
        /// gives GroupId; otherwise both are joined, e.g. GroupId "3" and GroupDescription "Safety"
        /// give "3. Safety". A whitespace-only GroupId with a null description yields an empty
        /// string.
        /// </summary>
        public string GroupDisplayName => GroupId.IsNullOrWhiteSpace()
            ? GroupDescription ?? ""
            : GroupDescription.IsNullOrWhiteSpace()
                ? GroupId ?? ""
                : $"{GroupId}. {GroupDescription}";

        public string Remark
        {
            get => _remark;
            set
            {
                SetProperty(ref _remark, value);
            }
        }
        #endregion Public Properties

        #region Interface Implementation or overrides

        /// <summary>
        /// Returns false at the first property that differs; Id is checked first, then the note and
        /// flags, groups, picked option, usage, ordering and input type, allocation, header and
        /// remark.
        /// </summary>
        public bool Equals(CheckListItem other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.Id != other.Id)
            {
                return false;
            }
            // The note is compared only when at least one side is non-blank, so null, empty and
            // whitespace notes all count as equal.
            if (!Note.IsNullOrWhiteSpace() || !other.Note.IsNullOrWhiteSpace())
            {
                if (this.Note != other.Note)
                {
                    return false;
                }
            }
            if (this.IsMandatory != other.IsMandatory)
            {
                return false;
            }
            if (IsAccomplished != other.IsAccomplished)
            {
                return false;
            }
            if (this.IsDone != other.IsDone)
            {
                return false;
            }
            if (this.IsNoteChanged != other.IsNoteChanged)
            {
                return false;
            }
            if (this.VolumeUnit != other.VolumeUnit)
            {
                return false;
            }
            if (this.GroupId != other.GroupId)
            {
                return false;
            }
            if (this.GroupDescription != other.GroupDescription)
            {
                return false;
            }
            // Both null counts as equal; when this side has a pick item, PickListItem.Equals
            // decides, and it returns false for a null other.
            if (this.SelectedPickItem == null && other.SelectedPickItem != null)
            {
                return false;
            }
            if(this.SelectedPickItem != null && !this.SelectedPickItem.Equals(other.SelectedPickItem))
            {
            return false;
            }
            if(this.UsageType != other.UsageType)
            {
                return false;
            }
            if(this.SortSequence != other.SortSequence)        
            {
                return false;
            }
            if(this.InputType != other.InputType)
            {
                return false;
            }
            if (this.ResourceAllocationId != other.ResourceAllocationId)
            {
                return false;
            }
            if (this.HeaderLine != other.HeaderLine)
            {
                return false;
            }
            if (this.Remark != other.Remark)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses as, so an instance of a class derived from CheckListItem can also compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var p = obj as CheckListItem;
            return (p != null) && this.Equals(p);
        }

        /// <summary>
        /// Starts at 17 and, for each property, multiplies by 7 and adds its hash, skipping null
        /// references and a null IsAccomplished. For example, with Id and Note null and IsMandatory
        /// true, 17 becomes 17 * 7 + 1 = 120, since a true bool hashes to 1.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            if (Id != null)
            {
                hash = hash * 7 + this.Id.GetHashCode();
            }

            if (Note != null)
            {
                hash = hash * 7 + this.Note.GetHashCode();
            }
            hash = hash * 7 + this.IsMandatory.GetHashCode();

            if (IsAccomplished.HasValue)
            {
                hash = hash * 7 + this.IsAccomplished.GetHashCode();
            }
            hash = hash * 7 + this.IsDone.GetHashCode();
            hash = hash * 7 + this.IsNoteChanged.GetHashCode();
            if (VolumeUnit != null)
            {
                hash = hash * 7 + this.VolumeUnit.GetHashCode();
            }
            if (GroupId != null)
            {
                hash = hash * 7 + this.GroupId.GetHashCode();
            }
            if (GroupDescription != null)
            {
                hash = hash * 7 + this.GroupDescription.GetHashCode();
            }
            if (SelectedPickItem != null)
            {
                hash = hash * 7 + SelectedPickItem.GetHashCode();
            }
            hash = hash * 7 + this.UsageType.GetHashCode();
            hash = hash * 7 + this.SortSequence.GetHashCode();
            hash = hash * 7 + this.InputType.GetHashCode();
            if (ResourceAllocationId != null)
            {
                hash = hash * 7 + this.ResourceAllocationId.GetHashCode();
            }
            if (HeaderLine != null)
            {
                hash = hash * 7 + this.HeaderLine.GetHashCode();
            }
            if (Remark != null)
            {
                hash = hash * 7 + this.Remark.GetHashCode();
            }
            return hash;
        }

        #endregion Interface Implementation or overrides
    }
}

/*
 * Describes one sort option as a bindable model: the property to sort by, the direction, whether
 * it is active and its sequence number, with an id and a group id. Each setter goes through
 * Prism's SetProperty, so bound views are told of each change.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class SortDefinition : BindableBase, ISortDefinition
    {
        #region Private Properties

        private string _id;
        private string _groupId;
        private string _propertyName;
        private string _displayNameResxCode;
        private string _displayName;
        private ListSortDirection _sortDirection;
        private bool _isActive;
        private int _sequence;

        #endregion

        #region Public Properties
        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string GroupId
        {
            get => _groupId;
            set => SetProperty(ref _groupId, value);
        }

        public string PropertyName
        {
            get => _propertyName;
            set => SetProperty(ref _propertyName, value);
        }

        /// <summary>
        /// DisplayNameResxCode and DisplayName are separate fields; setting the code does not fill
        /// DisplayName here.
        /// </summary>
        public string DisplayNameResxCode
        {
            get => _displayNameResxCode;
            set => SetProperty(ref _displayNameResxCode, value);
        }
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public ListSortDirection SortDirection
        {
            get => _sortDirection;
            set => SetProperty(ref _sortDirection, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        /// <summary>
        /// Sequence is only stored; nothing in this class sorts or renumbers definitions by it.
        /// </summary>
        public int Sequence
        {
            get => _sequence;
            set => SetProperty(ref _sequence, value);
        }
        #endregion
    }
}

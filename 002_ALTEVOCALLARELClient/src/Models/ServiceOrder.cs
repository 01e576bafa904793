/*
 * Holds a service order header as a bindable entity: name, reference, the contact as both an id
 * and an IContact object, the system id, and the unplanned-task flag with the order it refers to.
 * Each setter goes through SetProperty, and no property here is computed from another.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Services;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ServiceOrder : BaseEntity
    {
        #region Properties

        private string _name;
        private string _reference;
        private string _contactId;
        private IContact _contact;
        private string _systemId;
        private bool _isUnplannedTask;
        private string _referenceOrder;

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

        /// <summary>
        /// ContactId and Contact are separate fields; setting one does not fill or clear the other.
        /// </summary>
        public string ContactId
        {
            get => _contactId;
            set => SetProperty(ref _contactId, value);
        }

        public IContact Contact
        {
            get => _contact;
            set => SetProperty(ref _contact, value);
        }

        public string SystemId
        {
            get => _systemId;
            set => SetProperty(ref _systemId, value);
        }

        /// <summary>
        /// IsUnplannedTask and ReferenceOrder are independent here; the class does not require
        /// ReferenceOrder to be set when the flag is true.
        /// </summary>
        public bool IsUnplannedTask
        {
            get => _isUnplannedTask;
            set => SetProperty(ref _isUnplannedTask, value);
        }

        /// <summary>
        /// This property will contains an order to which unplanned should be related. That means unplanned task can be created within another operation.
        /// </summary>
        public string ReferenceOrder
        {
            get => _referenceOrder;
            set => SetProperty(ref _referenceOrder, value);
        }
        #endregion
    }
}

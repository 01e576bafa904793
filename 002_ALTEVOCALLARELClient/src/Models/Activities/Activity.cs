/*
 * Holds one activity as a bindable model, and each property setter stores its value through
 * SetProperty. Changing Status re-raises notifications for the four flags derived from Status and
 * recomputes IsEditable. Foreign keys such as category, customer, processor and employee are kept
 * as id strings next to optional linked objects. Equality and hashing compare values over Id and
 * the scalar fields, so two separately loaded instances holding the same data compare equal and
 * hash alike.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using WELDAVIK.DataModel.Enums.Activity;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class Activity : BaseEntity, IActivity
    {
        /// <summary>
        /// Backing fields. The linked-object fields (_category through _customer) and
        /// _orderReference take no part in Equals or GetHashCode.
        /// </summary>
        private string _name;
        private string _note;
        private DateTimeOffset _resubmissionDate;
        private DateTimeOffset? _doneDate;
        private IndmActivityStatus _status;
        private IndmActivityPriority _priority;
        private string _itemId;
        private string _serviceRequestId;
        private string _resourceAllocationId;
        private string _categoryId;
        private string _customerId;
        private string _processorId;
        private string _employeeId;
        private string _orderReference;
        private IActivityCategory _category;
        private IEmployee _employee;
        private IEmployee _processor;
        private IContact _customer;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public DateTimeOffset ResubmissionDate
        {
            get { return _resubmissionDate; }
            set { SetProperty(ref _resubmissionDate, value); }
        }

        public DateTimeOffset? DoneDate
        {
            get { return _doneDate; }
            set { SetProperty(ref _doneDate, value); }
        }

        public IndmActivityStatus Status
        {
            get { return _status; }
            // The callback runs as part of the Status change. The flags below are computed
            // properties with no setter, so without these raises a bound view would keep showing
            // their old values. IsEditable is written here rather than computed, so it follows
            // Status only through this path: true for Created and false for every other status.
            set
            {
                SetProperty(ref _status, value, () =>
                {
                    RaisePropertyChanged(nameof(CanDelete));
                    RaisePropertyChanged(nameof(CanApplyTemplate));
                    RaisePropertyChanged(nameof(IsPartiallyEditable));
                    RaisePropertyChanged(nameof(IsReadyToSend));
                    IsEditable = Status == IndmActivityStatus.Created;
                });
            }
        }

        public IndmActivityPriority Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value); }
        }

        public string ItemId
        {
            get { return _itemId; }
            set { SetProperty(ref _itemId, value); }
        }

        public string ServiceRequestId
        {
            get { return _serviceRequestId; }
            set { SetProperty(ref _serviceRequestId, value); }
        }

        public string ResourceAllocationId
        {
            get { return _resourceAllocationId; }
            set { SetProperty(ref _resourceAllocationId, value); }
        }

        public string CategoryId
        {
            get { return _categoryId; }
            set { SetProperty(ref _categoryId, value); }
        }

        public string CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string ProcessorId
        {
            get { return _processorId; }
            set { SetProperty(ref _processorId, value); }
        }

        public string EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        public string OrderReference
        {
            get { return _orderReference; }
            set { SetProperty(ref _orderReference, value); }
        }

        public IActivityCategory Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }

        public IEmployee Employee
        {
            get { return _employee; }
            set { SetProperty(ref _employee, value); }
        }

        public IEmployee Processor
        {
            get { return _processor; }
            set { SetProperty(ref _processor, value); }
        }

        public IContact Customer
        {
            get { return _customer; }
            set { SetProperty(ref _customer, value); }
        }

        /// <summary>
        /// Returns null when there is no customer. It returns the company alone when the
        /// IsNullOrEmpty extension reports FullName as empty. Otherwise it joins company and name
        /// with " | ", so Company "X" and FullName "Y" give "X | Y".
        /// </summary>
        public string CustomerDisplayName => Customer == null ? null : (Customer.FullName.IsNullOrEmpty() ? Customer.Company : Customer.Company + $" | {Customer.FullName}");
        /// <summary>
        /// Deleting, applying a template, sending and full editing are allowed only in Created.
        /// Partial editing is allowed in every status except Done.
        /// </summary>
        public bool CanDelete => Status == IndmActivityStatus.Created;
        public bool CanApplyTemplate => Status == IndmActivityStatus.Created;
        public bool IsPartiallyEditable => Status != IndmActivityStatus.Done;
        public bool IsReadyToSend => Status == IndmActivityStatus.Created;

        /// <summary>
        /// A null other returns false, and the method stops at the first differing field. Strings
        /// use ordinal value comparison through !=. DateTimeOffset values are equal when they name
        /// the same instant, even with different offsets, so 10:00 +02:00 equals 08:00 +00:00.
        /// </summary>
        public bool Equals(IActivity other)
        {
            if (other == null)
                return false;

            if (Id != other.Id)
                return false;

            if (Name != other.Name)
                return false;
            if (Note != other.Note)
                return false;
            if (ResubmissionDate != other.ResubmissionDate)
                return false;
            if (DoneDate != other.DoneDate)
                return false;
            if (Status != other.Status)
                return false;
            if (Priority != other.Priority)
                return false;
            if (ItemId != other.ItemId)
                return false;
            if (ServiceRequestId != other.ServiceRequestId)
                return false;
            if (ResourceAllocationId != other.ResourceAllocationId)
                return false;
            if (CategoryId != other.CategoryId)
                return false;
            if (CustomerId != other.CustomerId)
                return false;
            if (ProcessorId != other.ProcessorId)
                return false;
            if (EmployeeId != other.EmployeeId)
                return false;

            return true;
        }

        /// <summary>
        /// Any object implementing IActivity is compared field by field, so an Activity can equal
        /// another IActivity implementation with matching values. Anything else, including null,
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is IActivity other)
                return Equals(other);
            return false;
        }

        /// <summary>
        /// Folds in the same fields that Equals checks, so equal activities hash alike. It starts
        /// at 17, and for each field sets hash to hash * 7 plus that field's hash, skipping null
        /// fields. ResubmissionDate, Status and Priority are always included. With Id null and Name
        /// hashing to 5, the result after Name is 17 * 7 + 5 = 124.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            if (Id != null)
                hash = hash * 7 + Id.GetHashCode();
            if (Name != null)
                hash = hash * 7 + Name.GetHashCode();

            if (Note != null)
                hash = hash * 7 + Note.GetHashCode();
            hash = hash * 7 + ResubmissionDate.GetHashCode();
            if (DoneDate != null)
                hash = hash * 7 + DoneDate.GetHashCode();
            hash = hash * 7 + Status.GetHashCode();
            hash = hash * 7 + Priority.GetHashCode();
            if (ItemId != null)
                hash = hash * 7 + ItemId.GetHashCode();
            if (ServiceRequestId != null)
                hash = hash * 7 + ServiceRequestId.GetHashCode();
            if (ResourceAllocationId != null)
                hash = hash * 7 + ResourceAllocationId.GetHashCode();
            if (CategoryId != null)
                hash = hash * 7 + CategoryId.GetHashCode();
            if (CustomerId != null)
                hash = hash * 7 + CustomerId.GetHashCode();
            if (ProcessorId != null)
                hash = hash * 7 + ProcessorId.GetHashCode();
            if (EmployeeId != null)
                hash = hash * 7 + EmployeeId.GetHashCode();

            return hash;
        }

    }
}

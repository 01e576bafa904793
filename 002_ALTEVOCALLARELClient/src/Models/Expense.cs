/*
 * Bindable expense entry with value equality over its identity, text, cost and time fields. The
 * typed Equals compares these fields one by one, the object overload delegates to it, and
 * GetHashCode folds the same fields, so equal expenses hash alike. Attachments and OrderItem take
 * part in neither equality nor hashing.
 */
using System;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Expense: BaseEntity, IEquatable<Expense>
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }
        private string _resourceAllocationId;
        public string ResourceAllocationId
        {
            get { return _resourceAllocationId; }
            set { SetProperty(ref _resourceAllocationId, value); }
        }

        /// <summary>
        /// The collection starts out empty rather than null, and replacing it raises a change
        /// notification.
        /// </summary>
        private ObservableCollectionExt<IAttachment> _attachments = new ObservableCollectionExt<IAttachment>();
        public ObservableCollectionExt<IAttachment> Attachments
        {
            get { return _attachments; }
            set { SetProperty(ref _attachments, value); }
        }
        private string _workingTimeId;
        public string WorkingTimeId
        {
            get { return _workingTimeId; }
            set { SetProperty(ref _workingTimeId, value); }
        }

        private string _currencyId;

        public string CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        private decimal? _price;

        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }


        private IOrderItem _orderItem;

        public IOrderItem OrderItem
        {
            get { return _orderItem; }
            set { SetProperty(ref _orderItem, value); }
        }
        
        private string _costTypeId;
        public string CostTypeId
        {
            get { return _costTypeId; }
            set { SetProperty(ref _costTypeId, value); }
        }
        
        private ICostType _costType;
        public ICostType CostType
        {
            get { return _costType; }
            set { SetProperty(ref _costType, value); }
        }
        
        /// <summary>
        /// The check stops at the first field that differs. Strings are compared by value with ==,
        /// and Price is a nullable decimal, so two nulls count as equal.
        /// </summary>
        public bool Equals(Expense other)
        {
            if (object.ReferenceEquals(other, null)) return false;

            if (Id != other.Id)
                return false;

            if (Name != other.Name)
                return false;

            if (Note != other.Note)
                return false;

            if (ResourceAllocationId != other.ResourceAllocationId)
                return false;
            
            if (CostTypeId != other.CostTypeId)
                return false;
            
            // Both CostTypes null: the check passes. Only this one null: unequal. This one
            // non-null: the result comes from its Equals, which receives null when the other
            // expense has none.
            if ((CostType == null && other.CostType!=null) || ((CostType != null && !CostType.Equals(other.CostType))))
                return false;
            
            if (Price != other.Price)
                return false;
            
            if (CurrencyId != other.CurrencyId)
                return false;
            
            if (WorkingTimeId != other.WorkingTimeId)
                return false;

            return true;
        }

        /// <summary>
        /// The 'as' cast makes null or a non-Expense argument return false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Expense other = obj as Expense;
            if (other == null)
                return false;
            return Equals(other);
        }

        /// <summary>
        /// Starts at 17 and folds in each non-null field as hash * 7 + fieldHash, skipping null
        /// fields. For example, an expense with only Id set hashes to 119 plus the Id's hash.
        /// Overflow wraps around in the default unchecked context.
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

            if (ResourceAllocationId != null)
                hash = hash * 7 + ResourceAllocationId.GetHashCode();
            
            if (CostTypeId != null)
                hash = hash * 7 + CostTypeId.GetHashCode();
            
            if (CostType != null)
                hash = hash * 7 + CostType.GetHashCode();
 
            // A non-null Price contributes its decimal's hash, and decimals that compare equal,
            // such as 1.0 and 1.00, hash alike.
            if (Price != null)
                hash = hash * 7 + Price.GetHashCode();
            
            if (CurrencyId != null)
                hash = hash * 7 + CurrencyId.GetHashCode();
            
            if (WorkingTimeId != null)
                hash = hash * 7 + WorkingTimeId.GetHashCode();

            return hash;
        }

    }
}

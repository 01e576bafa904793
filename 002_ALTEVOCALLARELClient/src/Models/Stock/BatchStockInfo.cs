/*
 * Bindable per-batch stock figures for one material, set beside the quantity a task requires.
 * Every setter goes through SetProperty, so bound views refresh when a value changes.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Stock;

namespace ALTEVO.CALLAREL.Client.Models.Stock
{
    internal class BatchStockInfo : BaseEntity, IBatchStockInfo
    {
        private string _batchNumber;
        private decimal _batchStockQuantity;
        private decimal _requiredQuantity;
        private bool _isBatchMaterialMissing;
        private string _quantityUnit;
        public string BatchNumber
        {
            get { return _batchNumber; }
            set { SetProperty(ref _batchNumber, value); }
        }

        public decimal BatchStockQuantity
        {
            get { return _batchStockQuantity; }
            set { SetProperty(ref _batchStockQuantity, value); }
        }

        public decimal RequiredQuantity
        {
            get { return _requiredQuantity; }
            set { SetProperty(ref _requiredQuantity, value); }
        }

        /// <summary>
        /// Stored as given by callers and not computed here from BatchStockQuantity and
        /// RequiredQuantity, so whoever sets the quantities must also keep this flag consistent.
        /// </summary>
        public bool IsBatchMaterialMissing
        {
            get { return _isBatchMaterialMissing; }
            set { SetProperty(ref _isBatchMaterialMissing, value); }
        }

        public string QuantityUnit
        {
            get { return _quantityUnit; }
            set { SetProperty(ref _quantityUnit, value); }
        }
    }
}

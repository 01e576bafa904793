/*
 * Bindable stock view of one material in the context of a resource allocation. It records what is
 * on hand, what the task requires, whether material is missing, and details for each batch. It
 * also carries the task's name, status, order reference, allocation dates and assembly date, so
 * one object can back a row that mixes stock data and task data. Every setter goes through
 * SetProperty and notifies only on a real change, and no property here is derived from another.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Stock
{
    public class StockInfo : BaseEntity, IStockInfo
    {
        private string _materialId;

        public string MaterialId
        {
            get { return _materialId; }
            set { SetProperty(ref _materialId, value); }
        }
        private string _materialName;

        public string MaterialName
        {
            get { return _materialName; }
            set { SetProperty(ref _materialName, value); }
        }

        private string _materialNumber;

        public string MaterialNumber
        {
            get { return _materialNumber; }
            set { SetProperty(ref _materialNumber, value); }
        }

        private string _quantityUnitId;

        public string QuantityUnitId
        {
            get { return _quantityUnitId; }
            set { SetProperty(ref _quantityUnitId, value); }
        }

        private string _quantityUnit;

        public string QuantityUnit
        {
            get { return _quantityUnit; }
            set { SetProperty(ref _quantityUnit, value); }
        }

        private decimal _stockQuantity;

        public decimal StockQuantity
        {
            get { return _stockQuantity; }
            set { SetProperty(ref _stockQuantity, value); }
        }

        private string _resourceAllocationId;

        public string ResourceAllocationId
        {
            get { return _resourceAllocationId; }
            set { SetProperty(ref _resourceAllocationId, value); }
        }

        private string _myTaskName;

        public string MyTaskName
        {
            get { return _myTaskName; }
            set { SetProperty(ref _myTaskName, value); }
        }

        /// <summary>
        /// The allocation start and end are nullable and independent; nothing here checks that
        /// start comes before end.
        /// </summary>
        private DateTime? _resourceAllocationstart;

        public DateTime? ResourceAllocationStart
        {
            get { return _resourceAllocationstart; }
            set { SetProperty(ref _resourceAllocationstart, value); }
        }

        private DateTime? _resourceAllocationEnd;

        public DateTime? ResourceAllocationEnd
        {
            get { return _resourceAllocationEnd; }
            set { SetProperty(ref _resourceAllocationEnd, value); }
        }
        private DateTime? _assemblyDate;

        public DateTime? AssemblyDate
        {
            get { return _assemblyDate; }
            set { SetProperty(ref _assemblyDate, value); }
        }
        /// <summary>
        /// RequiredQuantity sits beside StockQuantity, but the class never compares them;
        /// IsMaterialMissing is a separate stored flag that callers must set.
        /// </summary>
        private decimal _requiredQuantity;

        public decimal RequiredQuantity
        {
            get { return _requiredQuantity; }
            set { SetProperty(ref _requiredQuantity, value); }
        }

        private bool _isMaterialMissing;

        public bool IsMaterialMissing
        {
            get { return _isMaterialMissing; }
            set { SetProperty(ref _isMaterialMissing, value); }
        }

        /// <summary>
        /// Starts as an empty collection, so Batches is not null unless it is replaced with null.
        /// Replacing the whole collection raises a Batches change; changes inside it are left to
        /// the collection itself.
        /// </summary>
        private ObservableCollectionExt<IBatchStockInfo> _batches = new ObservableCollectionExt<IBatchStockInfo>();

        public ObservableCollectionExt<IBatchStockInfo> Batches
        {
            get { return _batches; }
            set { SetProperty(ref _batches, value); }
        }

        /// <summary>
        /// Uses the confirmation status enum from the shared data model, the same namespace
        /// WorkingTime draws its kind of work and object type from.
        /// </summary>
        private WELDAVIK.DataModel.Enums.Confirmation.IndmConfirmationStatus _myTaskStatus;

        public WELDAVIK.DataModel.Enums.Confirmation.IndmConfirmationStatus MyTaskStatus
        {
            get { return _myTaskStatus; }
            set { SetProperty(ref _myTaskStatus, value); }
        }

        private string _orderReference;

        public string OrderReference
        {
            get { return _orderReference; }
            set { SetProperty(ref _orderReference, value); }
        }
    }
}

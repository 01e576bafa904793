/*
 * Turns stock-list filter settings into one Predicate over stock entries. Clauses for search text,
 * confirmation status and missing-material state are And-ed onto a True seed, and the result is
 * compiled. Reset empties the warehouse selection in place and clears the search text.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    public class StockListFilter : FilterBaseModel<IStockInfo>, IStockListFilter
    {
        private string _searchedText;
        public string SearchedText
        {
            get => _searchedText;
            set => SetProperty(ref _searchedText, value);
        }

        private ICollection<WareHouseInfo> _warehouses;
        public ICollection<WareHouseInfo> Warehouses
        {
            get => _warehouses;
            set => SetProperty(ref _warehouses, value);
        }

        private int _days;
        public int Days
        {
            get => _days;
            set => SetProperty(ref _days, value);
        }

        private ICollection<IndmConfirmationStatus> _statuses;
        public ICollection<IndmConfirmationStatus> Statuses
        {
            get => _statuses;
            set => SetProperty(ref _statuses, value);
        }

        private bool? _isOnlyWithMissingMaterial;
        public bool? IsOnlyWithMissingMaterial
        {
            get => _isOnlyWithMissingMaterial;
            set => SetProperty(ref _isOnlyWithMissingMaterial, value);
        }

        public override Predicate<IStockInfo> GetFilterPredicate()
        {
            //Expressions don't have && and || operators so we use this method
            Expression<Func<IStockInfo, bool>> modelPredicate = ExpressionExtensions.True<IStockInfo>();
            if (!SearchedText.IsNullOrEmpty())
            {
                var text = SearchedText.ToLower();
                // Matching is case-insensitive containment on either the material name or the
                // material number.
                Expression<Func<IStockInfo, bool>> namePredicate = t => t.MaterialName.ToLowerSafe().Contains(text) || t.MaterialNumber.ToLowerSafe().Contains(text);
                modelPredicate = modelPredicate.And(namePredicate);
            }
            if (!Statuses.IsNullOrEmpty())
            {
                // Status clauses are Or-ed onto a False seed, so an entry passes on any selected
                // status; MyTaskStatus and each status are compared as integers.
                Expression<Func<IStockInfo, bool>> statusPredicate = ExpressionExtensions.False<IStockInfo>();
                foreach (var status in Statuses)
                {
                    statusPredicate = statusPredicate.Or(t => (Int32)t.MyTaskStatus == (Int32)status);
                }
                modelPredicate = modelPredicate.And(statusPredicate);
            }
            if (IsOnlyWithMissingMaterial.HasValue)
            {
                // Unlike the local text, IsOnlyWithMissingMaterial is read through the property
                // each time the compiled predicate runs, so a later change to it alters what an
                // existing predicate matches. Example: true keeps entries flagged missing
                // themselves or through any batch, while false keeps entries whose own flag or any
                // batch flag is false.
                Expression<Func<IStockInfo, bool>> Predicate = t => t.IsMaterialMissing == IsOnlyWithMissingMaterial.Value 
                || (t.Batches.Any(b => b.IsBatchMaterialMissing == IsOnlyWithMissingMaterial.Value));
                modelPredicate = modelPredicate.And(Predicate);
            }
            return new Predicate<IStockInfo>(modelPredicate.Compile());
        }

        public override void Reset()
        {
            // Warehouses is cleared rather than replaced, so the same instance stays assigned.
            Warehouses?.Clear();
            SearchedText = null;
        }
    }
}

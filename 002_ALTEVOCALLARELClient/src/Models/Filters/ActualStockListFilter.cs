/*
 * Turns the filter's search text and selected warehouses into one predicate over stock items. It
 * chains expressions and compiles them into a delegate. Search text is matched against the
 * material name, the material number, and the batch number or serial numbers of any of the item's
 * warehouses. The selected warehouses are joined with Or, and that group is joined to the rest
 * with And. Property values are read when GetFilterPredicate runs, so a caller needs a new
 * predicate after changing the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
  public class ActualStockListFilter : FilterBaseModel<IActualStockInfo>, IActualStockListFilter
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

    private bool _canShowAssistantMaterial;
    public bool CanShowAssistantMaterial
    {
      get => _canShowAssistantMaterial;
      set => SetProperty(ref _canShowAssistantMaterial, value);
    }

    public override Predicate<IActualStockInfo> GetFilterPredicate()
    {
      var predicate = ExpressionExtensions.True<IActualStockInfo>();

      if (!SearchedText.IsNullOrEmpty())
      {
        // The text is lowered once here, and the lambda captures this local, so later changes to
        // SearchedText do not reach an existing predicate.
        var searchText = SearchedText.ToLower();
        Expression<Func<IActualStockInfo, bool>> q = t => (t.MaterialName.ToLowerSafe().Contains(searchText) ||
                                                           t.MaterialNumber.ToLowerSafe().Contains(searchText) ||
                                                           t.Warehouses.Any(wh => wh.Batches.Any(b => b.Number.ToLowerSafe().Contains(searchText) || b.SerialNumbersString.Contains(searchText))));
        predicate = predicate.And(q);
      }

      if (!Warehouses.IsNullOrEmpty())
      {
        var wareHousesContainer = ExpressionExtensions.False<IActualStockInfo>();
        foreach (var whi in Warehouses)
        {
          // Since C# 5 each foreach iteration has its own whi, so every lambda captures a
          // different selected warehouse; a match needs both Name and Detail to be equal.
          wareHousesContainer = wareHousesContainer.Or(x => x.Warehouses.Any(wh => wh.Name == whi.Name && wh.Detail == whi.Detail));
        }

        predicate = predicate.And(wareHousesContainer);
      }

      // The expression is compiled on every call, and Invoke is passed as a method group to form
      // the returned Predicate.
      return predicate.Compile().Invoke;
    }

    public override void Reset()
    {
      // This empties the existing collection instead of replacing it, so anything holding the same
      // instance sees it cleared; CanShowAssistantMaterial is left unchanged.
      Warehouses?.Clear();
      SearchedText = null;
    }
  }
}

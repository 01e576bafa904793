/*
 * Builds stock views from locally stored confirmation and configuration data. GetStockInfosAsync
 * pairs planned material needs with their resource allocations, plans and orders, and adds the
 * stock held in matching material allocations. It then sorts them by start and trims them to a day
 * window. _MarkMissingMaterial walks them in that order and flags entries whose cumulative demand
 * exceeds the stock. GetAvailableWarehouses and GetActualStockList read the same allocation table,
 * filter it by the logged employee unless assistant material may be shown, and group it by
 * warehouse, detail and batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using FluentResults;
using ImTools;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using ALTEVO.CALLAREL.Client.Models.Stock;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Services.Stock
{
    /// <summary>
    /// Computes planned stock coverage, the selectable warehouses and the current stock per
    /// material; it holds no state between calls besides the injected services.
    /// </summary>
    public class StockService : IStockService
    {
        private readonly IAppDataContext _dataContext;
        private readonly IAnalyticLogger _logger;
        private readonly IStockSettings _stockSettings;
        private readonly ILocalizer _localizer;
        private readonly IMaterialSettings _materialSettings;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        private readonly IEmployeeService _employeeService;

        /// <summary>
        /// The first three dependencies are checked and then assigned further down, while the last
        /// four take the return value of Ensure.NotNull directly; both forms end with every field
        /// set from its argument.
        /// </summary>
        public StockService(IAppDataContext dataContext,
            IAnalyticLogger logger,
            IStockSettings stockSettings,
            ILocalizer localizer,
            IMaterialSettings materialSettings,
            ILocalEnvironmentService localEnvironmentService,
            IEmployeeService employeeService)
        {
            Ensure.NotNull(dataContext, null);
            Ensure.NotNull(logger, null);
            Ensure.NotNull(stockSettings, null);
            _localizer = Ensure.NotNull(localizer);
            _materialSettings = Ensure.NotNull(materialSettings);
            _localEnvironmentService = Ensure.NotNull(localEnvironmentService);
            _employeeService = Ensure.NotNull(employeeService);
            _dataContext = dataContext;
            _logger = logger;
            _stockSettings = stockSettings;
        }

        /// <summary>
        /// Returns one entry per planned material need whose resource allocation passes the status
        /// filter, has a plan, and either has stock in the chosen warehouses or, when no warehouse
        /// is chosen, has no stock at all. The result is sorted by start, limited to today plus the
        /// given number of days, and flagged for shortages.
        /// </summary>
        public async Task<List<IStockInfo>> GetStockInfosAsync(int days, List<WareHouseInfo>? wareHouses = null, List<IndmConfirmationStatus>? statuses = null)
        {
            // Only plan-type confirmation materials that are not customer stock count as demand.
            var materialAllocationPlans = await _dataContext.IndmConfirmationMaterial.GetAllAsync(t => t.IndmObjectType == IndmConfirmationObjectType.Plan && t.IndmIsCustomerStock == false);

            var resourceAllocations = (await _dataContext.IsdmConfirmationServiceResourceAllocation.GetAllAsync()).ToList();

            // Caller statuses replace the default set entirely; an empty or null list falls back
            // to Created, Impediment and Started.
            if (statuses?.Any() is true)
            {
                resourceAllocations = (resourceAllocations.Where(x => statuses.Contains(x.IndmStatus))).ToList();
            }
            else
            {
                resourceAllocations = resourceAllocations.Where(x => x.IndmStatus == IndmConfirmationStatus.Created || x.IndmStatus == IndmConfirmationStatus.Impediment || x.IndmStatus == IndmConfirmationStatus.Started).ToList();
            }

            var orderItems = await _dataContext.IsdmConfirmationServiceOrderItem.GetAllAsync();
            var orders = await _dataContext.IsdmConfirmationServiceOrder.GetAllAsync();

            var materialConfigurations = await _dataContext.IsdmConfigurationMaterial.GetAllAsync();

            var materialAllocations = await _dataContext.IsdmConfigurationMaterialAllocation.GetAllAsync();
            // A warehouse matches only when both name and detail are equal, so a name alone
            // selects nothing.
            if (wareHouses?.Any() is true)
            {
                materialAllocations = materialAllocations.Where(alo => wareHouses.Any(w => w.Name == alo.IndmWarehouse && w.Detail == alo.IndmWarehouseDetail)).ToList();
            }

            var result = new List<IStockInfo>();

            foreach (var materialPlan in materialAllocationPlans)
            {
                var info = new StockInfo();
                // Plans whose allocation was dropped by the status filter find no match here and
                // are skipped.
                var ra = resourceAllocations.FirstOrDefault(t => t.Id == materialPlan.IndmPlanResourceAllocationId);
                if (ra != null)
                {
                    info.MaterialId = materialPlan.IndmMaterialId;
                    info.RequiredQuantity = materialPlan.IndmVolume ?? decimal.Zero;

                    info.ResourceAllocationId = ra.Id;
                    info.MyTaskStatus = ra.IndmStatus;

                    if (!ra.IndmPlanId.IsNullOrEmpty())
                    {
                        // The plan is fetched one by one for each matching material plan; without
                        // a plan id or a stored plan the entry is not produced.
                        var plan = await _dataContext.IndmConfirmationObject.GetAsync(ra.IndmPlanId!);
                        if (plan != null)
                        {
                            info.ResourceAllocationStart = plan.IndmStart?.LocalDateTime;
                            info.ResourceAllocationEnd = plan.IndmEnd?.LocalDateTime;
                            info.AssemblyDate = plan.IndmStart?.LocalDateTime.Date;

                            // A missing order item gives the name "N/A", and the order lookup then
                            // compares against null, so OrderReference stays null.
                            var orderItem = orderItems.FirstOrDefault(t => t.Id == ra.IsdmConfirmationServiceOrderItemId);
                            info.MyTaskName = orderItem?.GedmName ?? "N/A";

                            var order = orders.FirstOrDefault(x => x.Id == orderItem?.IsdmConfirmationServiceOrderId);
                            info.OrderReference = order?.GedmLocalId;

                            var qAllocations = materialAllocations;

                            // Stock is summed over every filtered allocation of this material, not
                            // per plan, so all entries of one material share the same
                            // StockQuantity; _MarkMissingMaterial depends on that when it reads
                            // the first entry of a group.
                            qAllocations = qAllocations.Where(t => t.IsdmConfigurationMaterialId == materialPlan.IndmMaterialId).ToList();

                            if (qAllocations.Any())
                            {
                                var quantity = qAllocations.Sum(x => x.IndmQuantity);
                                // Ordering before grouping lists the batches by batch number in
                                // the Batches collection.
                                var allocationsGroupedByBatchNumber = qAllocations
                                    .OrderBy(x => x.IndmBatchNumber)
                                    .GroupBy(x => x.IndmBatchNumber)
                                    .ToList();

                                info.StockQuantity = quantity;

                                // Material name, number and unit are filled before the batch loop
                                // because each batch copies QuantityUnit from the info.
                                await _FillMaterialInfo(materialConfigurations, materialPlan, info);

                                foreach (var byBatch in allocationsGroupedByBatchNumber)
                                {
                                    var quantityBatch = byBatch.Sum(x => x.IndmQuantity);
                                    var batchStockInfo = new BatchStockInfo()
                                    {
                                        BatchStockQuantity = quantityBatch,
                                        BatchNumber = byBatch.Key.IsNullOrWhiteSpace() ? _localizer.GetText("Lbl_ValueUnknown") : byBatch.Key,
                                        RequiredQuantity = info.RequiredQuantity,
                                        QuantityUnit = info.QuantityUnit,
                                    };

                                    info.Batches.Add(batchStockInfo);
                                }

                                result.Add(info);
                            }
                            else if (wareHouses?.Any() != true)
                            {
                                info.StockQuantity = decimal.Zero;

                                await _FillMaterialInfo(materialConfigurations, materialPlan, info);

                                result.Add(info);
                            }
                        }
                    }
                }
            }

            // The ascending start order decides who consumes stock first in _MarkMissingMaterial,
            // because GroupBy keeps source order inside each group.
            var stockInfos = result
                .OrderBy(x => x.ResourceAllocationStart)
                .ToList();

            // With days = 7, entries starting after today plus seven days are removed; entries
            // with no start are kept, since a null date never compares greater.
            var lastAssemblyDate = DateTime.Today.AddDays(days);
            stockInfos.RemoveAll(t => t.ResourceAllocationStart?.Date > lastAssemblyDate.Date);

            // Flags are set after the day window, so only demand inside the window uses up stock.
            _MarkMissingMaterial(stockInfos);

            // With FindOnlyMissingMaterial set, only shortage entries remain.
            if (_stockSettings.FindOnlyMissingMaterial)
            {
                stockInfos.RemoveAll(t => !t.IsMaterialMissing);
            }

            return stockInfos;
        }

        public StocklistGroupingMode GetStocklistGrouping()
        {
            return _stockSettings.StocklistGroupingMode;
        }

        /// <summary>
        /// Lists each distinct warehouse and detail pair found in the allocations, in order of
        /// first appearance.
        /// </summary>
        public async Task<List<WareHouseInfo>> GetAvailableWarehouses(bool canShowAssistantMaterial)
        {
            List<WareHouseInfo> warehouses = new();
            var allAllocations = await _dataContext.IsdmConfigurationMaterialAllocation.GetAllAsync();

            // Allocations lacking either a warehouse or a detail are ignored, which lets the
            // non-null assertions below hold.
            var allocations = allAllocations.ToList().Where(x => !x.IndmWarehouse.IsNullOrWhiteSpace() && !x.IndmWarehouseDetail.IsNullOrWhiteSpace()).ToList();

            // Unless the assistants feature is allowed and the caller may show assistant material,
            // only unassigned allocations and those of the logged employee are used.
            if (!_localEnvironmentService.IsAllowedFeature(Interfaces.Features.CallarelAssistants) || !canShowAssistantMaterial)
            {
                var employee = await _employeeService.GetLoggedEmployee();
                allocations = allocations.Where(x => x.IndmEmployeeAllocationId == null || x.IndmEmployeeAllocationId == employee.Id).ToList();
            }

            foreach (var warehouse in allocations.GroupBy(x => x.IndmWarehouse).ToList())
            {
                foreach (var detail in warehouse.GroupBy(x => x.IndmWarehouseDetail).ToList())
                {
                    warehouses.Add(new WareHouseInfo(warehouse.Key!, detail.Key!));
                }
            }
            return warehouses;
        }

        /// <summary>
        /// Consumes each material's stock in list order and sets IsMaterialMissing and
        /// IsBatchMaterialMissing once the running demand exceeds the stock; flags are only ever
        /// set to true, never cleared.
        /// </summary>
        private void _MarkMissingMaterial(List<IStockInfo> stockInfos)
        {
            var groupingById = stockInfos.GroupBy(t => t.MaterialId);

            foreach (var material in groupingById)
            {
                decimal materialStockQuantity = material.FirstOrDefault()!.StockQuantity;

                decimal materialBalance = 0;

                //Mark Missing Material
                foreach (var materialResourceAllocation in material)
                {
                    // Example: stock 10 and entries requiring 4, 4 and 4 leave 6, then 2, then -2,
                    // so only the third entry is flagged.
                    materialBalance += materialResourceAllocation.RequiredQuantity;
                    if (materialStockQuantity - materialBalance < 0)
                    {
                        materialResourceAllocation.IsMaterialMissing = true;
                    }
                }

                // Batch entries of all this material's infos are pooled by batch number; each one
                // carries its info's full RequiredQuantity, so a batch of 5 with two needs of 3
                // leaves 2 then -1 and flags the second.
                var groupingByBatchNumber = material.SelectMany(x => x.Batches).GroupBy(x => x.BatchNumber);
                foreach (var batchCApacity in groupingByBatchNumber)
                {
                    decimal batchStockQuantity = batchCApacity.FirstOrDefault()!.BatchStockQuantity;

                    decimal batchSupportedQuantity = 0;

                    //Mark Missing Batch
                    foreach (var batchResourceAllocation in batchCApacity)
                    {
                        batchSupportedQuantity += batchResourceAllocation.RequiredQuantity;
                        if (batchStockQuantity - batchSupportedQuantity < 0)
                        {
                            batchResourceAllocation.IsBatchMaterialMissing = true;
                        }
                    }
                }
            }

            // A second pass over the same grouping adds each resource allocation's requirement
            // once, taken from its first entry, and flags every entry of that allocation once the
            // balance turns negative; it adds to the flags set above.
            var groupingByIdAndOrder = stockInfos.GroupBy(x => x.MaterialId);

            foreach (var material in groupingByIdAndOrder)
            {
                decimal materialStockQuantity = material.FirstOrDefault()!.StockQuantity;

                decimal materialBalance = 0;

                //Mark Missing Material
                foreach (var ra in material.GroupBy(x => x.ResourceAllocationId))
                {
                    materialBalance += ra.FirstOrDefault()!.RequiredQuantity;

                    foreach (var materialResourceAllocation in ra)
                    {
                        if (materialStockQuantity - materialBalance < 0)
                        {
                            materialResourceAllocation.IsMaterialMissing = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the configured material for name, number and unit; without one it uses the
        /// plan's name and volume unit and a localized unknown label as number.
        /// </summary>
        private async Task _FillMaterialInfo(ICollection<IsdmConfigurationMaterial> materialConfigurations, IndmConfirmationMaterial materialPlan, StockInfo info)
        {
            var materialConfiguration = ImTools.ArrayTools.FindFirst(materialConfigurations, t => t.Id == materialPlan.IndmMaterialId);
            if (materialConfiguration != null)
            {
                info.MaterialName = materialConfiguration.GedmName;
                info.MaterialNumber = materialConfiguration.GedmLocalId;
                info.QuantityUnitId = materialConfiguration.IndmQuantityUnitId;

            }
            else
            {
                info.MaterialName = materialPlan.GedmName;
                info.MaterialNumber = _localizer.GetText("Lbl_ValueUnknown");
                info.QuantityUnitId = materialPlan.IndmVolumeUnitId;
            }

            // The unit name is looked up only when a unit id exists; an unknown id leaves
            // QuantityUnit null.
            if (!info.QuantityUnitId.IsNullOrEmpty())
            {
                var quantityUnit = await _dataContext.IsdmConfigurationQuantityUnit.GetAsync(info.QuantityUnitId!);
                info.QuantityUnit = quantityUnit?.GedmName;
            }
        }

        /// <summary>
        /// Builds the current stock per material with warehouse and batch breakdowns; the result is
        /// always Ok, with an empty list when nothing is stored.
        /// </summary>
        public async Task<Result<List<IActualStockInfo>>> GetActualStockList(bool canShowAssistantMaterial, List<WareHouseInfo>? wareHouseInfos)
        {
            List<IActualStockInfo> result = new();

            var allUnits = await _dataContext.IsdmConfigurationQuantityUnit.GetAllAsync();
            var quantityUnits = allUnits.ToList();

            var allMaterials = await _dataContext.IsdmConfigurationMaterial.GetAllAsync();
            var confMaterials = allMaterials.ToList();

            // Materials marked as no-stock each get a zero-quantity entry with a single "N/A"
            // warehouse.
            var noStockMaterials = (await _dataContext.IsdmConfigurationMaterial.GetAllAsync(x => x.IndmNoStock)).ToList();
            foreach (var material in noStockMaterials)
            {
                var stockInfo = new ActualStockInfo()
                {
                    MaterialId = material?.Id ?? "N/A",
                    MaterialName = material?.GedmName ?? "N/A",
                    MaterialNumber = material?.GedmLocalId ?? "N/A",
                    QuantityUnitId = material?.IndmQuantityUnitId,
                    StockQuantity = decimal.Zero,
                };

                // QuantityUnit is copied before it is set on stockInfo, so the warehouse takes
                // whatever value the new info starts with.
                var newWarehouse = new ActualStockWarehouseInfo()
                {
                    Name = "N/A",
                    Detail = "N/A",
                    QuantityUnitId = stockInfo.QuantityUnitId,
                    QuantityUnit = stockInfo.QuantityUnit,
                    StockQuantity = decimal.Zero
                };

                stockInfo.Warehouses.Add(newWarehouse);

                result.Add(stockInfo);
            }

            var allAllocations = await _dataContext.IsdmConfigurationMaterialAllocation.GetAllAsync();
            var allocations = allAllocations.ToList();

            // The same employee filter as in GetAvailableWarehouses applies here.
            if (!_localEnvironmentService.IsAllowedFeature(Interfaces.Features.CallarelAssistants) || !canShowAssistantMaterial)
            {
                var employee = await _employeeService.GetLoggedEmployee();
                allocations = allocations.Where(x => x.IndmEmployeeAllocationId == null || x.IndmEmployeeAllocationId == employee.Id).ToList();
            }

            // Filtering by warehouse happens after the employee filter; an empty or null list
            // keeps every warehouse.
            if (wareHouseInfos?.Any() is true)
            {
                allocations = allocations.Where(x => wareHouseInfos.Any(w => w.Name == x.IndmWarehouse && w.Detail == x.IndmWarehouseDetail)).ToList();
            }

            if (allocations.Any())
            {
                foreach (var materialAllocation in allocations.GroupBy(x => x.IsdmConfigurationMaterialId))
                {
                    // The material total sums all its remaining allocations across warehouses and
                    // batches.
                    decimal materialStockBalance = materialAllocation.Sum(x => x.IndmQuantity);

                    var mAllocation = materialAllocation.FirstOrDefault();
                    // Allocations whose material is not configured still produce an entry, with
                    // "N/A" as id, name and number.
                    var mat = confMaterials.FirstOrDefault(x => x.Id == mAllocation?.IsdmConfigurationMaterialId);

                    var stockInfo = new ActualStockInfo()
                    {
                        MaterialId = mat?.Id ?? "N/A",
                        MaterialName = mat?.GedmName ?? "N/A",
                        MaterialNumber = mat?.GedmLocalId ?? "N/A",
                        QuantityUnitId = mat?.IndmQuantityUnitId,
                        StockQuantity = materialStockBalance,
                    };

                    // The unit name comes from the preloaded list, so no per-material query is
                    // made.
                    var qu = quantityUnits.FirstOrDefault(x => x.Id == stockInfo.QuantityUnitId);

                    stockInfo.QuantityUnit = qu?.GedmName ?? "N/A";

                    // Each warehouse and detail pair becomes its own warehouse entry with its own
                    // sum.
                    foreach (var byWarehouse in materialAllocation.GroupBy(x => x.IndmWarehouse))
                    {
                        foreach (var byDetail in byWarehouse.GroupBy(x => x.IndmWarehouseDetail))
                        {
                            var tcs = byDetail.FirstOrDefault();
                            var newWarehouse = new ActualStockWarehouseInfo()
                            {
                                Name = tcs?.IndmWarehouse ?? "N/A",
                                Detail = tcs?.IndmWarehouseDetail ?? "N/A",
                                QuantityUnitId = stockInfo.QuantityUnitId,
                                QuantityUnit = stockInfo.QuantityUnit,
                                StockQuantity = byDetail.Sum(x => x.IndmQuantity),
                            };

                            var allocationsGroupedByBatchNumber = byDetail
                            .GroupBy(x => x.IndmBatchNumber)
                            .ToList();

                            // Because && binds tighter than ||, batches are listed when there is
                            // more than one batch group or when the single group has a non-blank
                            // number; one group of blank numbers shows no batches.
                            if (allocationsGroupedByBatchNumber != null && allocationsGroupedByBatchNumber.Count() > 1 || !allocationsGroupedByBatchNumber.FirstOrDefault().Key.IsNullOrWhiteSpace())
                            {
                                foreach (var byBatch in allocationsGroupedByBatchNumber)
                                {
                                    var quantityBatch = byBatch.Sum(x => x.IndmQuantity);
                                    // A zero-quantity batch is shown only when empty batches are
                                    // enabled or when its number is null or empty.
                                    if (_materialSettings.CanShowEmptyBatches || quantityBatch != 0 || byBatch.Key.IsNullOrEmpty())
                                    {
                                        var serialNumbers = byBatch.Select(x => x.IndmSerialNumber).ToList();
                                        // Serial numbers are joined with "||" into one string and
                                        // also kept as a list, nulls included.
                                        var serialNumbersString = string.Join("||", serialNumbers);
                                        var allo = byBatch.FirstOrDefault();
                                        var batchStockInfo = new ActualStockBatchInfo()
                                        {
                                            Number = allo?.IndmBatchNumber ?? "N/A",
                                            StockQuantity = quantityBatch,
                                            QuantityUnitId = stockInfo.QuantityUnitId,
                                            QuantityUnit = stockInfo.QuantityUnit,
                                            SerialNumbersString = serialNumbersString,
                                            SerialNumbers = serialNumbers
                                        };

                                        newWarehouse.Batches.Add(batchStockInfo);
                                    }
                                }
                            }

                            stockInfo.Warehouses.Add(newWarehouse);
                        }
                    }

                    result.Add(stockInfo);
                }
            }

            return FluentResults.Result.Ok(result);
        }
    }
}

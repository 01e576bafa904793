/*
 * Serves a fixed, in-memory set of stock entries through IStockService. The constructor fills
 * _infos once with four materials and nine task requirements, all dated relative to the moment of
 * construction. GetStockInfosAsync sorts these by allocation start and keeps those within the
 * configured number of days from the earliest entry. It then flags each requirement whose running
 * total for its material exceeds that material's stock, and can drop every entry that is not
 * flagged. GetActualStockList reduces the same entries to one record per material number, with a
 * single warehouse and batch. Settings come through a Lazy, so they are first resolved when a
 * method reads them, not at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Stock;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Stock
{
    public class MockStockService : IStockService
    {
        /// <summary>
        /// Built once by _PrepareData and never replaced; GetStockInfosAsync copies the list but
        /// not the entries, so flags it sets stay on these objects.
        /// </summary>
        private List<IStockInfo> _infos;
        /// <summary>
        /// Kept lazy so the constructor never forces the settings to resolve; only
        /// GetStockInfosAsync and GetStocklistGrouping read .Value.
        /// </summary>
        private readonly Lazy<IStockSettings> _stockSettings;
        
        /// <summary>
        /// Unit names and ids shared by the material definitions so entries of the same material
        /// carry identical unit data.
        /// </summary>
        private string _quantityUnitPcs = "Pcs";
        private string _quantityUnitPcsId = "PcsId";

        private string _quantityUnitL = "L";
        private string _quantityUnitLId = "LId";

        private string _quantityUnitM = "m";
        private string _quantityUnitMId = "mId";

        /// <summary>
        /// Settings are checked with Ensure.NotNull before anything else, then the sample data is
        /// built; the Lazy value itself is not read here.
        /// </summary>
        public MockStockService(Lazy<IStockSettings> stockSettings)
        {
            Ensure.NotNull(stockSettings);
            _stockSettings = stockSettings;
            _PrepareData();
        }

        public async Task<List<IStockInfo>> GetStockInfosAsync(int days, List<WareHouseInfo> wareHouses = null, List<IndmConfirmationStatus> statuses = null)
        {
            // OrderBy is stable, so entries with the same start keep their insertion order, which
            // later decides which requirement of a material is counted first.
            var ordered = _infos
                .OrderBy(t => t.ResourceAllocationStart).ToList();
            
            // The earliest entry's AssemblyDate, which _PrepareData sets to the date part of its
            // start, anchors the visible window.
            var firstDate = ordered?.First()?.AssemblyDate;

            if (firstDate.HasValue)
            {
                // Example: with NumberOfShowedDays = 1 the window ends tomorrow, so the three
                // entries on day three are removed and six remain.
                var lastAssemblyDate = firstDate.Value.AddDays(_stockSettings.Value.NumberOfShowedDays);
                // Comparison is by calendar date and strict, so the last day of the window is kept
                // in full; an entry at today plus five hours that falls after midnight counts as
                // tomorrow.
                ordered.RemoveAll(t => t.ResourceAllocationStart.Value.Date > lastAssemblyDate.Date);

                // Filtering runs before marking, so demand outside the window does not use up
                // stock for entries inside it.
                _MarkMissingMaterial(ordered);
                
                // Filtering by the flag must follow _MarkMissingMaterial, since the flag is only
                // set there.
                if (_stockSettings.Value.FindOnlyMissingMaterial)
                {
                    ordered.RemoveAll(t => t.IsMaterialMissing == false);
                }
            }
            
            return ordered;
        }
        
        /// <summary>
        /// Walks each material's entries in list order, adding up required quantities and flagging
        /// every entry from the first one where the total exceeds stock; it only ever sets the flag
        /// to true.
        /// </summary>
        private void _MarkMissingMaterial(List<IStockInfo> stockInfos)
        {
            // GroupBy keeps the order of the sorted input inside each group, so the running total
            // follows allocation start.
            var grouped = stockInfos.GroupBy(t => t.MaterialId);
            
            foreach (var item in grouped)
            {
                // Stock is read from the group's first entry only; this relies on every entry of a
                // material carrying the same StockQuantity, as _PrepareData ensures.
                var availableMaterialQuantity = item.FirstOrDefault().StockQuantity;
                var requiredQuantity = 0m;
                foreach (var t in item)
                {
                    // Example for oil (stock 2): today's task needs 1 (total 1, fine), the task
                    // five hours later needs 2 (total 3, 2 - 3 < 0), so only that later entry is
                    // flagged.
                    requiredQuantity += t.RequiredQuantity;
                    
                    // Once the total passes stock it never drops back, so every later entry of the
                    // same material is flagged too.
                    if (availableMaterialQuantity - requiredQuantity < 0)
                    {
                        t.IsMaterialMissing = true;
                    }
                }
            }
        }

        /// <summary>
        /// Defines four materials and copies each one's name, number, stock and unit into every
        /// requirement that uses it, so grouping by MaterialId or MaterialNumber sees consistent
        /// values.
        /// </summary>
        private void _PrepareData()
        {
            var materialInfo01 = new MaterialStockInfo
            {
                Id = "materialId1",
                MaterialName = "Primary switch",
                MaterialNumber = "01.100709",
                QuantityUnit = _quantityUnitPcs,
                QuantityUnitId = _quantityUnitPcsId,
                StockQuantity = 10,
            };
            
            var materialInfo02 = new MaterialStockInfo
            {
                Id = "materialId2",
                MaterialName = "Secondary switch",
                MaterialNumber = "02.509608.1623",
                QuantityUnit = _quantityUnitPcs,
                QuantityUnitId = _quantityUnitPcsId,
                StockQuantity = 5,
            };
            
            var materialInfo03 = new MaterialStockInfo
            {
                Id = "materialId3",
                MaterialName = "Oil",
                MaterialNumber = "45689.654",
                QuantityUnit = _quantityUnitL,
                QuantityUnitId = _quantityUnitLId,
                StockQuantity = 2,
            };
            
            var materialInfo04 = new MaterialStockInfo
            {
                Id = "materialId4",
                MaterialName = "Fixation tape",
                MaterialNumber = "45622.1678.456.46525.654",
                QuantityUnit = _quantityUnitM,
                QuantityUnitId = _quantityUnitMId,
                StockQuantity = 3,
            };

            _infos = new List<IStockInfo>();
            // Times are taken at construction, so the data's dates stay fixed for the life of this
            // instance.
            var toDay = DateTime.Now;
                
            // Three tasks today: raId1 needs switches and oil at the current time, raId4 needs
            // tape and oil five hours later.
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo01.Id,
                MaterialName = materialInfo01.MaterialName,
                MaterialNumber = materialInfo01.MaterialNumber,
                StockQuantity = materialInfo01.StockQuantity,
                QuantityUnit = materialInfo01.QuantityUnit,
                QuantityUnitId = materialInfo01.QuantityUnitId,
                RequiredQuantity = 5,
                ResourceAllocationId = "raId1",
                MyTaskName = "Repair machine",
                AssemblyDate = toDay.Date,
                ResourceAllocationStart = toDay,
                ResourceAllocationEnd = toDay.AddHours(3),
            });
            
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo02.Id,
                MaterialName = materialInfo02.MaterialName,
                MaterialNumber = materialInfo02.MaterialNumber,
                StockQuantity = materialInfo02.StockQuantity,
                QuantityUnit = materialInfo02.QuantityUnit,
                QuantityUnitId = materialInfo02.QuantityUnitId,
                RequiredQuantity = 5,
                ResourceAllocationId = "raId1",
                MyTaskName = "Repair machine",
                AssemblyDate = toDay.Date,
                ResourceAllocationStart = toDay,
                ResourceAllocationEnd = toDay.AddHours(3),
            });
            
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo03.Id,
                MaterialName = materialInfo03.MaterialName,
                MaterialNumber = materialInfo03.MaterialNumber,
                StockQuantity = materialInfo03.StockQuantity,
                QuantityUnit = materialInfo03.QuantityUnit,
                QuantityUnitId = materialInfo03.QuantityUnitId,
                RequiredQuantity = 1,
                ResourceAllocationId = "raId1",
                MyTaskName = "Repair machine",
                AssemblyDate = toDay.Date,
                ResourceAllocationStart = toDay,
                ResourceAllocationEnd = toDay.AddHours(3),
            });
            
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo04.Id,
                MaterialName = materialInfo04.MaterialName,
                MaterialNumber = materialInfo04.MaterialNumber,
                StockQuantity = materialInfo04.StockQuantity,
                QuantityUnit = materialInfo04.QuantityUnit,
                QuantityUnitId = materialInfo04.QuantityUnitId,
                RequiredQuantity = 3,
                ResourceAllocationId = "raId4",
                MyTaskName = "Check your tools",
                AssemblyDate = toDay.Date,
                ResourceAllocationStart = toDay.AddHours(5),
                ResourceAllocationEnd = toDay.AddHours(7),
            });
            
            // Second oil requirement today; with the first one it pushes oil past its stock of 2.
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo03.Id,
                MaterialName = materialInfo03.MaterialName,
                MaterialNumber = materialInfo03.MaterialNumber,
                StockQuantity = materialInfo03.StockQuantity,
                QuantityUnit = materialInfo03.QuantityUnit,
                QuantityUnitId = materialInfo03.QuantityUnitId,
                RequiredQuantity = 2,
                ResourceAllocationId = "raId4",
                MyTaskName = "Check your tools",
                AssemblyDate = toDay.Date,
                ResourceAllocationStart = toDay.AddHours(5),
                ResourceAllocationEnd = toDay.AddHours(7),
            });
            
            // One requirement tomorrow: a further 5 of the primary switch, bringing its total to
            // its stock of 10 without exceeding it.
            var toDay01 = DateTime.Now.AddDays(1);
            
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo01.Id,
                MaterialName = materialInfo01.MaterialName,
                MaterialNumber = materialInfo01.MaterialNumber,
                StockQuantity = materialInfo01.StockQuantity,
                QuantityUnit = materialInfo01.QuantityUnit,
                QuantityUnitId = materialInfo01.QuantityUnitId,
                RequiredQuantity = 5,
                ResourceAllocationId = "raId2",
                MyTaskName = "Service coffee machine",
                AssemblyDate = toDay01.Date,
                ResourceAllocationStart = toDay01,
                ResourceAllocationEnd = toDay01.AddHours(5),
            });
            
            // Three requirements on day three, each pushing its material past stock if the window
            // reaches that far: primary switch to 15 of 10, secondary switch to 8 of 5, tape to 5
            // of 3.
            var toDay03 = DateTime.Now.AddDays(3);
            
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo01.Id,
                MaterialName = materialInfo01.MaterialName,
                MaterialNumber = materialInfo01.MaterialNumber,
                StockQuantity = materialInfo01.StockQuantity,
                QuantityUnit = materialInfo01.QuantityUnit,
                QuantityUnitId = materialInfo01.QuantityUnitId,
                RequiredQuantity = 5,
                ResourceAllocationId = "raId3",
                MyTaskName = "Pump failure",
                AssemblyDate = toDay03.Date,
                ResourceAllocationStart = toDay03,
                ResourceAllocationEnd = toDay03.AddHours(3),
            });
    
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo02.Id,
                MaterialName = materialInfo02.MaterialName,
                MaterialNumber = materialInfo02.MaterialNumber,
                StockQuantity = materialInfo02.StockQuantity,
                QuantityUnit = materialInfo02.QuantityUnit,
                QuantityUnitId = materialInfo02.QuantityUnitId,
                RequiredQuantity = 3,
                ResourceAllocationId = "raId3",
                MyTaskName = "Pump failure",
                AssemblyDate = toDay03.Date,
                ResourceAllocationStart = toDay03,
                ResourceAllocationEnd = toDay03.AddHours(3),
            });
            
            _infos.Add(new StockInfo
            {
                MaterialId = materialInfo04.Id,
                MaterialName = materialInfo04.MaterialName,
                MaterialNumber = materialInfo04.MaterialNumber,
                StockQuantity = materialInfo04.StockQuantity,
                QuantityUnit = materialInfo04.QuantityUnit,
                QuantityUnitId = materialInfo04.QuantityUnitId,
                RequiredQuantity = 2,
                ResourceAllocationId = "raId3",
                MyTaskName = "Pump failure",
                AssemblyDate = toDay03.Date,
                ResourceAllocationStart = toDay03,
                ResourceAllocationEnd = toDay03.AddHours(3),
            });
        }

        /// <summary>
        /// Passes the configured grouping mode straight through; this resolves the lazy settings if
        /// nothing did before.
        /// </summary>
        public StocklistGroupingMode GetStocklistGrouping()
        {
            return _stockSettings.Value.StocklistGroupingMode;
        }

        /// <summary>
        /// Always completes at once with an empty list, whatever the flag.
        /// </summary>
        public Task<List<WareHouseInfo>> GetAvailableWarehouses(bool canShowAssistantMaterial)
        {
            return Task.FromResult(new List<WareHouseInfo>());
        }

        /// <summary>
        /// Builds one summary per material from _infos without any date filtering or
        /// missing-material marking, and returns it as a successful result.
        /// </summary>
        public async Task<Result<List<IActualStockInfo>>> GetActualStockList(bool canShowAssistantMaterial, List<WareHouseInfo> wareHouseInfos)
        {
            var temp = new List<IActualStockInfo>();
            // Grouping by MaterialNumber yields four records, one per material defined in
            // _PrepareData.
            var grouped = _infos.GroupBy(x => x.MaterialNumber).ToList();

            foreach (var item in grouped)
            {
                // Values come from the group's first entry, which is enough because all entries of
                // a material share them.
                var stockInfo = item.FirstOrDefault();
                if (stockInfo is not null)
                {
                    temp.Add(new ActualStockInfo
                    {
                        Id = stockInfo.Id,
                        MaterialId = stockInfo.MaterialId,
                        MaterialName = stockInfo.MaterialName,
                        MaterialNumber = stockInfo.MaterialNumber,
                        QuantityUnit = stockInfo.QuantityUnit,
                        QuantityUnitId = stockInfo.QuantityUnitId,
                        StockQuantity = stockInfo.StockQuantity,
                        Warehouses = new List<IActualStockWarehouseInfo>
                        {
                            new ActualStockWarehouseInfo
                            {
                                // Every material gets the same single warehouse holding its whole
                                // stock quantity.
                                Name = "WH-001",
                                Detail = "A1",
                                QuantityUnit = stockInfo.QuantityUnit,
                                QuantityUnitId = stockInfo.QuantityUnitId,
                                StockQuantity = stockInfo.StockQuantity,
                                Batches = new List<IActualStockBatchInfo>
                                {
                                    new ActualStockBatchInfo
                                    {
                                        // The one batch per warehouse also holds the whole
                                        // quantity, so material, warehouse and batch totals always
                                        // agree.
                                        Number = "N/A",
                                        QuantityUnit = stockInfo.QuantityUnit,
                                        QuantityUnitId = stockInfo.QuantityUnitId,
                                        StockQuantity = stockInfo.StockQuantity,
                                    }
                                }
                            }
                        }
                    });
                }
            }

            // FluentResults success wrapper; no failure result is produced here.
            return Result.Ok(temp);
        }
    }
}

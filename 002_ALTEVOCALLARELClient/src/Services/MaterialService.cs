/*
 * Reads, lists, checks and saves the material lines of a task, and keeps the local stock
 * allocation quantities in step with every saved, confirmed or deleted line. Every read and write
 * goes through the lazily resolved data context. Most entry points first sync the confirmation,
 * catalogue and allocation repositories, and write paths sync again afterwards. Confirmation
 * records come in a plan kind and an actual kind: _GetMaterial maps a record into a Material,
 * _GetDataModelEntity maps it back as an actual record, and the two _UpdateStockAmount overloads
 * adjust allocation rows, one by quantity and one by serial number. Actual records with no
 * location get the placeholder "N/A" when read, and it is turned back into null before anything is
 * written.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <summary>
    /// Stock is counted from allocation rows that belong to the logged employee or to no one. When
    /// the assistants feature is on, the allocations of the task's assistants are counted as well.
    /// </summary>
    public class MaterialService : IMaterialService
    {

        /// <summary>
        /// Lazy, so the data context is only created on the first .Value access. Every repository
        /// call in this class goes through this one instance.
        /// </summary>
        private readonly Lazy<IAppDataContext> _dataContext;
        private readonly Lazy<IAttachmentService> _attachmentservice;
        private readonly IEventAggregator _eventAggregator;
        private readonly Lazy<IAnalyticLogger> _logger;
        private readonly Lazy<IThreadManagerService> _threadManager;
        private readonly IEmployeeService _employeeService;
        private readonly IMyTaskService _myTaskService;
        private readonly IMaterialSettings _materialSettings;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        private readonly ISyncService _syncService;

        /// <summary>
        /// The first five dependencies are checked with null-coalescing throws and the rest with
        /// Ensure.NotNull, so a missing dependency fails at construction rather than on first use.
        /// </summary>
        public MaterialService(Lazy<IAppDataContext> dataContext, Lazy<IAttachmentService> attachmentservice,
                                    IEventAggregator eventAggregator, Lazy<IThreadManagerService> threadManager,
                                    Lazy<IAnalyticLogger> logger, IEmployeeService employeeService, IMyTaskService myTaskService,
                                    IMaterialSettings materialSettings, ILocalEnvironmentService localEnvironmentService, ISyncService syncService)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _attachmentservice = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _threadManager = threadManager ?? throw new ArgumentNullException(nameof(threadManager));
            _employeeService = Ensure.NotNull(employeeService, nameof(employeeService));
            _myTaskService = Ensure.NotNull(myTaskService, nameof(myTaskService));
            _materialSettings = Ensure.NotNull(materialSettings, nameof(materialSettings));
            _localEnvironmentService = Ensure.NotNull(localEnvironmentService, nameof(localEnvironmentService));
            _syncService = Ensure.NotNull(syncService, nameof(syncService));
        }

        /// <summary>
        /// Returns null, not an empty list, when the task has no Id. myTask itself is dereferenced,
        /// so it must not be null. The three repositories are synced before the query, and records
        /// are taken whether the task is their actual or their plan allocation.
        /// </summary>
        public async Task<List<Material>> GetMaterialsAsync(IMyTask myTask)
        {
            if (string.IsNullOrEmpty(myTask.Id))
            {
                return null;
            }

            await Sync();
            var indmConfirmationMaterials = await _dataContext.Value.IndmConfirmationMaterial.GetAllAsync(t => t.IndmActualResourceAllocationId == myTask.Id ||
                                                                                                               t.IndmPlanResourceAllocationId == myTask.Id);

            // A material can appear once per external reference. Grouping first by material and
            // then by reference lets each reference pick between its plan and actual records on
            // its own.
            var mtls = indmConfirmationMaterials.GroupBy(x => x.IndmMaterialId).ToList();

            List<Material> results = new List<Material>();

            foreach (var mtl in mtls.OrderBy(x => x.Key))
            {
                var mtlByObjectId = mtl.GroupBy(x => x.IndmExternalReferenceId).ToList();
                foreach (var obj in mtlByObjectId)
                {
                    var mtlByObjectIdType = obj.ToList();
                    // An actual record replaces the plan for the same reference. Example: a plan
                    // plus two actuals for reference R yields the two actuals, both Confirmed, and
                    // no plan line.
                    if (mtlByObjectIdType.Any(x => x.IndmObjectType == IndmConfirmationObjectType.Actual))
                    {
                        foreach (var mmtl in mtlByObjectIdType.Where(x => x.IndmObjectType == IndmConfirmationObjectType.Actual)
                                                            .OrderByDescending(x => x.Id))
                        {
                            var material = await _GetMaterial(mmtl);
                            // Status is forced to Confirmed here even though _GetMaterial derives
                            // it from the actual allocation id, because an actual record found
                            // through the plan allocation id could otherwise map as NotConfirmed.
                            material.Status = MaterialStatus.Confirmed;
                            results.Add(material);
                        }
                        continue;
                    }
                    // The group holds no actual record here, so it must hold a plan record. First
                    // throws InvalidOperationException if the group contains neither kind.
                    var materialPlan = await _GetMaterial(mtlByObjectIdType.First(x => x.IndmObjectType == IndmConfirmationObjectType.Plan));
                    materialPlan.Status = MaterialStatus.NotConfirmed;
                    results.Add(materialPlan);
                }
            }
            // Editability comes from the task and is set after mapping, because _GetMaterial does
            // not set it.
            _SetEditablity(results, myTask);

            // The result is sorted by Name and then Id, so callers see a stable alphabetical list
            // whatever the grouping order was.
            return results.OrderBy(x => x.Name).ThenBy(x => x.Id).ToList();


        }

        /// <summary>
        /// Copies the task's IsEditable flag onto every material, so all lines of one task share
        /// the same editability.
        /// </summary>
        private void _SetEditablity(List<Material> materials, IMyTask myTask)
        {
            foreach (var mat in materials)
            {
                mat.IsEditable = myTask.IsEditable;
            }
        }

        /// <summary>
        /// Syncs the confirmation, catalogue and allocation repositories together through the
        /// thread manager. force is passed unchanged to all three.
        /// </summary>
        public async Task Sync(bool force = false)
        {
            await _threadManager.Value.Run(
                _dataContext.Value.IndmConfirmationMaterial.SyncAsync(force),
                _dataContext.Value.IsdmConfigurationMaterial.SyncAsync(force),
                _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync(force));
        }

        /// <summary>
        /// Unlike the single-argument overload, this one does not sync first, does no plan/actual
        /// merging, and maps every matching record. Status therefore follows _GetMaterial:
        /// Confirmed only when the actual allocation id is set.
        /// </summary>
        public async Task<List<Material>> GetMaterialsAsync(IMyTask myTask, IndmConfirmationObjectType materialType)
        {
            if (string.IsNullOrEmpty(myTask.Id))
            {
                return null;
            }

            Expression<Func<IndmConfirmationMaterial, bool>> expression = null;
            if (materialType == IndmConfirmationObjectType.Actual)
            {
                expression = t => t.IndmActualResourceAllocationId == myTask.Id;
            }
            if (materialType == IndmConfirmationObjectType.Plan)
            {
                expression = t => t.IndmPlanResourceAllocationId == myTask.Id;
            }
            // An enum value other than Actual or Plan leaves the expression unset, and the method
            // returns null instead of querying.
            if (expression == null)
            {
                return null;
            }

            var indmConfirmationMaterials = await _dataContext.Value.IndmConfirmationMaterial.GetAllAsync(expression);

            // Ordered by catalogue material id and then by descending record Id. No name sort
            // follows, so this is the final order.
            var mtls = indmConfirmationMaterials.OrderBy(x => x.IndmMaterialId)
                                                .ThenByDescending(x => x.Id)
                                                .ToList();

            var results = new List<Material>();
            foreach (var mtl in mtls)
            {
                results.Add(await _GetMaterial(mtl));
            }
            _SetEditablity(results, myTask);
            return results;
        }

        public async Task<Result<decimal?>> GetAvailableVolume(string materialId)
        {
            return await _GetAvailableVolume(materialId);
        }

        /// <summary>
        /// Passes the task on so that assistants' allocations are counted too. The overload without
        /// a task counts only the logged employee's and unassigned allocations.
        /// </summary>
        public async Task<Result<decimal?>> GetAvailableVolume(string materialId, IMyTask myTask)
        {
            return await _GetAvailableVolume(materialId, myTask);
        }

        /// <summary>
        /// With a null task the assistants branch can never run, so only the logged employee's and
        /// unassigned stock is listed.
        /// </summary>
        public async Task<List<ConfigurationMaterial>> GetConfigurationMaterials(bool canForceSynchronization = false)
        {
            return await GetConfigurationMaterials(null, canForceSynchronization);
        }

        /// <summary>
        /// The catalogue and allocations are synced and DataSyncEndedEvent is published only when
        /// the sync service is not already synchronizing. The list then holds every no-stock
        /// catalogue material plus one entry per catalogue material that has allocations, sorted by
        /// Name and then GedmLocalId.
        /// </summary>
        public async Task<List<ConfigurationMaterial>> GetConfigurationMaterials(IMyTask myTask, bool canForceSynchronization = false)
        {
            if (!_syncService.IsSynchronizing)
            {
                await _threadManager.Value.Run(
                    _dataContext.Value.IsdmConfigurationMaterial.SyncAsync(canForceSynchronization),
                    _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync(canForceSynchronization));

                _eventAggregator.GetEvent<DataSyncEndedEvent>().Publish();
            }

            // materials holds the whole catalogue and is used only as the lookup table for
            // allocation groups. result is what gets returned.
            var materials = new List<ConfigurationMaterial>();
            var result = new List<ConfigurationMaterial>();
            var confMaterialById = await _dataContext.Value.IsdmConfigurationMaterial.GetAllAsync();

            //Add materials
            foreach (var cm in confMaterialById.ToList())
            {
                // Catalogue entries start with an AvailableVolume of 0. Only no-stock entries go
                // straight into the result, because stocked materials are added later from their
                // allocations.
                var mat = new ConfigurationMaterial
                {
                    Name = cm.GedmName,
                    GedmLocalId = cm.GedmLocalId,
                    Id = cm.Id,
                    IndmIsSerialNoRequired = cm.IndmIsSerialNoRequired,
                    QuantityUnitId = cm.IndmQuantityUnitId,
                    AvailableVolume = 0,
                    IsNoStock = cm.IndmNoStock
                };

                materials.Add(mat);

                if (mat.IsNoStock)
                {
                    result.Add(mat);
                }
            }

            // The logged employee's Id scopes the allocation query, and allocations with a null
            // employee count as shared and are included.
            var employee = await _employeeService.GetLoggedEmployee();

            var conmMaterialAllocsByConMatId = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IndmEmployeeAllocationId == employee.Id || x.IndmEmployeeAllocationId == null);

            var allocations = conmMaterialAllocsByConMatId.ToList();

            //assitants materials
            if (_localEnvironmentService.IsAllowedFeature(Features.CallarelAssistants) && myTask != null && myTask.HasAssistants)
            {
                // Each distinct assistant employee gets one extra repository query, and the rows
                // are appended to the same list before grouping.
                var assistantTasks = await _myTaskService.GetAssistentsTasksAsync(myTask);
                var assistantEmployeeIds = assistantTasks.Select(x => x.EmployeeId).Distinct().ToList();
                foreach (var assistantEmployeeId in assistantEmployeeIds)
                {
                    var conmMaterialAllocsByConMatIdAndAssistantId = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IndmEmployeeAllocationId == assistantEmployeeId);

                    allocations.AddRange(conmMaterialAllocsByConMatIdAndAssistantId);
                }
            }

            // Allocations are grouped by catalogue material, so one material held in several
            // warehouses or under several serials becomes a single output entry.
            var allocationsGroup = allocations.GroupBy(x => x.IsdmConfigurationMaterialId).ToList();
            var inconsistentData = false;
            foreach (var allocationGroup in allocationsGroup)
            {
                ConfigurationMaterial mat = null;
                if (allocationGroup.Key != null)
                {
                    mat = materials.FirstOrDefault(x => x.Id == allocationGroup.Key);
                }

                // An allocation with a null key or an unknown catalogue id is still listed, using
                // the allocation's own name and null catalogue fields, but it is logged and marks
                // the data as inconsistent.
                if (mat == null)
                {
                    _logger.Value.Log(AnalyticsName.DataInconsistency,
                                         $"IsdmConfigurationMaterial with Id = '{allocationGroup.Key}' not found for IsdmConfigurationMaterialAllocation with Id= '{allocationGroup.FirstOrDefault()?.Id}'",
                                         LogType.Event,
                                         LogLevel.Error,
                                         LogPriority.High
                                     );
                    inconsistentData = true;
                }

                var allocation = allocationGroup.FirstOrDefault();

                // Serial, warehouse, detail and batch are copied only when the group has exactly
                // one allocation, since several rows have no single value. Example: rows of 2 in
                // W1 and 3 in W2 give AvailableVolume 5 and a null Warehouse.
                var material = new ConfigurationMaterial
                {
                    Name = allocation?.GedmName,
                    Id = allocation?.IsdmConfigurationMaterialId,
                    GedmLocalId = mat?.GedmLocalId,
                    IndmIsSerialNoRequired = mat?.IndmIsSerialNoRequired ?? false,
                    QuantityUnitId = mat?.QuantityUnitId,
                    SerialNumber = allocationGroup.Count() == 1 ? allocation?.IndmSerialNumber : null,
                    Warehouse = allocationGroup.Count() == 1 ? allocation?.IndmWarehouse : null,
                    WarehouseDetail = allocationGroup.Count() == 1 ? allocation?.IndmWarehouseDetail : null,
                    BatchNumber = allocationGroup.Count() == 1 ? allocation?.IndmBatchNumber : null,
                    AvailableVolume = allocationGroup.Sum(x => x.IndmQuantity)
                };

                result.Add(material);
            }

            // One InconsistentDataEvent is published after the loop, however many groups were
            // missing their catalogue entry.
            if (inconsistentData)
            {
                _eventAggregator.GetEvent<InconsistentDataEvent>().Publish();
            }
            result = result.OrderBy(x => x.Name).ThenBy(x => x.GedmLocalId).ToList();
            return result;
        }

        /// <summary>
        /// Lists the non-blank serial numbers of the allocations for one catalogue material that
        /// still have a positive quantity. They are scoped to the logged employee, unassigned rows
        /// and, when enabled, the assistants. Duplicate serial numbers are not removed.
        /// </summary>
        public async Task<List<string>> GetSerialNumbers(string configurationMaterialId, IMyTask myTask, string warehouse = null, string warehouseDetail = null, string batchNumber = null)
        {
            var result = new List<string>();

            var allocations = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IsdmConfigurationMaterialId == configurationMaterialId
                                                                                                             && x.IndmQuantity > 0m);

            var employee = await _employeeService.GetLoggedEmployee();

            // Allocations are loaded once for the material and then filtered in memory, so the
            // assistants branch below needs no further queries.
            var loggedEmployeeAllocations = allocations.Where(x => x.IndmEmployeeAllocationId == employee.Id || x.IndmEmployeeAllocationId == null).ToList();

            //assitants materials
            if (_localEnvironmentService.IsAllowedFeature(Features.CallarelAssistants) && myTask != null && myTask.HasAssistants)
            {
                var assistantTasks = await _myTaskService.GetAssistentsTasksAsync(myTask);
                var assistantEmployeeIds = assistantTasks.Select(x => x.EmployeeId).Distinct().ToList();
                foreach (var assistantEmployeeId in assistantEmployeeIds)
                {
                    var assistantAllocations = allocations.Where(x => x.IndmEmployeeAllocationId == assistantEmployeeId).ToList();

                    loggedEmployeeAllocations.AddRange(assistantAllocations);
                }
            }

            // The warehouse detail filter only applies inside a non-blank warehouse. A detail
            // given without a warehouse is ignored.
            if (!string.IsNullOrWhiteSpace(warehouse))
            {
                loggedEmployeeAllocations = loggedEmployeeAllocations.Where(x => x.IndmWarehouse == warehouse).ToList();

                if (!string.IsNullOrWhiteSpace(warehouseDetail))
                {
                    loggedEmployeeAllocations = loggedEmployeeAllocations.Where(x => x.IndmWarehouseDetail == warehouseDetail).ToList();
                }
            }

            // The batch filter is independent of the warehouse filters and applies whenever
            // batchNumber is not blank.
            if (!string.IsNullOrWhiteSpace(batchNumber))
            {
                loggedEmployeeAllocations = loggedEmployeeAllocations.Where(x => x.IndmBatchNumber == batchNumber).ToList();
            }

            result.AddRange(loggedEmployeeAllocations.Select(x => x.IndmSerialNumber).ToList());

            return result.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
        }

        /// <summary>
        /// Builds a new Confirmed material from a catalogue selection after a non-forced sync. It
        /// throws InconsistentDataException when the catalogue row is gone, and it takes the serial
        /// number from the selection, not from stock.
        /// </summary>
        public async Task<Material> GetMaterialAsync(ConfigurationMaterial cm, MaterialEntityType entityType, bool isBillable = true)
        {
            await _threadManager.Value.Run(
                _dataContext.Value.IsdmConfigurationMaterial.SyncAsync(force: false),
                _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync(force: false));

            //IsdmConfigurationMaterial
            var item = await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(cm.Id);
            if (item == null)
            {
                throw new InconsistentDataException($"Cannot load IsdmConfigurationMaterial ID ==  {cm.Id}.");
            }

            var material = new Material
            {
                Name = item.GedmName,
                IsBillable = isBillable,
                Attachments = new List<IAttachment>(),
                Status = MaterialStatus.Confirmed,

                IndmMaterialId = item.Id,
                IndmVolumeUnitId = item.IndmQuantityUnitId,
                EntityType = entityType.ToString(),
                SerialNumber = cm.SerialNumber,

                IsNoStock = item.IndmNoStock
            };

            //IsdmConfigurationQuantityUnit
            if (!item.IndmQuantityUnitId.IsNullOrEmpty())
            {
                // The unit name is looked up only when the catalogue row names a unit. A missing
                // unit row leaves VolumeUnit null.
                var isdmConfigurationQuantityUnit = await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(item.IndmQuantityUnitId);
                material.VolumeUnit = isdmConfigurationQuantityUnit?.GedmName;
            }

            material.IndmMaterial = _GetConfigurationMaterial(item);
            // No-stock materials keep the default AvailableVolume. Stocked ones get the logged
            // employee's total, which is null when there are no allocation rows.
            if (!material.IsNoStock && material.IndmMaterial != null)
            {
                material.IndmMaterial.AvailableVolume = (await _GetAvailableVolume(material.IndmMaterialId)).Value;
            }

            return material;
        }

        /// <summary>
        /// Treats code as a catalogue local id and also as a serial or batch number, and returns
        /// matches from both lookups. A code that hits both gives entries from each. The allocation
        /// lookup is not limited to any employee.
        /// </summary>
        public async Task<List<Material>> GetMaterialsAsync(string code, MaterialEntityType entityType, bool isBillable)
        {
            int tmpVolume = 1;
            await Sync();
            var materials = new List<Material>();

            var confMaterials = (await _dataContext.Value.IsdmConfigurationMaterial.GetAllAsync(x => x.GedmLocalId == code)).ToList();

            foreach (var confMaterial in confMaterials)
            {
                var material = new Material
                {
                    Name = confMaterial.GedmName,
                    IsBillable = isBillable,
                    Attachments = new List<IAttachment>(),
                    Status = MaterialStatus.Confirmed,
                    IndmMaterialId = confMaterial.Id,
                    IndmVolumeUnitId = confMaterial.IndmQuantityUnitId,
                    EntityType = entityType.ToString(),
                    IndmMaterial = _GetConfigurationMaterial(confMaterial),
                    IsNoStock = confMaterial.IndmNoStock
                };
                // Matches on the local id carry no stock figure, so AvailableVolume is set to null
                // rather than a number.
                material.IndmMaterial.AvailableVolume = null;
                //IsdmConfigurationQuantityUnit
                if (!confMaterial.IndmQuantityUnitId.IsNullOrEmpty())
                {
                    var isdmConfigurationQuantityUnit = await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(confMaterial.IndmQuantityUnitId);
                    material.VolumeUnit = isdmConfigurationQuantityUnit?.GedmName;
                }

                materials.Add(material);
            }

            // Each allocation row whose serial or batch equals code becomes its own Material. Its
            // AvailableVolume is that row's quantity, not a total.
            var confMaterialAllocations = (await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IndmSerialNumber == code || x.IndmBatchNumber == code)).ToList();

            foreach (var allocation in confMaterialAllocations)
            {
                var confMaterial = await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(x => x.Id == allocation.IsdmConfigurationMaterialId);
                var material = new Material
                {
                    Name = confMaterial.GedmName,
                    IsBillable = isBillable,
                    Attachments = new List<IAttachment>(),
                    Status = MaterialStatus.Confirmed,
                    IndmMaterialId = confMaterial.Id,
                    IndmVolumeUnitId = confMaterial.IndmQuantityUnitId,
                    EntityType = entityType.ToString(),
                    Volume = allocation.IndmSerialNumber.IsNullOrEmpty() ? null : (decimal?)tmpVolume,
                    SerialNumber = allocation.IndmSerialNumber,
                    BatchNumber = allocation.IndmBatchNumber
                };
                material.IndmMaterial = _GetConfigurationMaterial(confMaterial);
                material.IndmMaterial.AvailableVolume = allocation.IndmQuantity;
                //IsdmConfigurationQuantityUnit
                if (!confMaterial.IndmQuantityUnitId.IsNullOrEmpty())
                {
                    var isdmConfigurationQuantityUnit = await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(confMaterial.IndmQuantityUnitId);
                    material.VolumeUnit = isdmConfigurationQuantityUnit?.GedmName;
                }

                materials.Add(material);
            }
            return materials;
        }

        public async Task<ServiceRequestItem> GetServiceRequestItemAsync(ConfigurationMaterial cm)
        {
            //IsdmConfigurationMaterial
            await _dataContext.Value.IsdmConfigurationMaterial.SyncAsync(force: false);
            // Only the catalogue repository is synced before this lookup, because a service
            // request item takes its name, reference and unit from the catalogue alone.
            var item = await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(cm.Id);

            var material = new ServiceRequestItem
            {
                Name = item.GedmName,
                Reference = item.GedmLocalId,

                IndmMaterialId = item.Id,
                IndmVolumeUnitId = item.IndmQuantityUnitId,
            };

            //IsdmConfigurationQuantityUnit
            if (!item.IndmQuantityUnitId.IsNullOrEmpty())
            {
                var isdmConfigurationQuantityUnit = await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(item.IndmQuantityUnitId);
                material.VolumeUnit = isdmConfigurationQuantityUnit?.GedmName;
            }

            return material;
        }

        /// <summary>
        /// The checks run in order: dismantled or zero/null volume succeeds at once with no value,
        /// and a missing catalogue link fails. Stock is then checked first in total and then at the
        /// chosen warehouse, detail and batch. On success the value is every per-location entry,
        /// unfiltered.
        /// </summary>
        public async Task<Result<List<MaterialAllocationSuccess>>> IsAvailableAsync(Material material, IMyTask myTask)
        {
            if (material == null)
            {
                throw new ArgumentNullException(nameof(material));
            }

            if (material.IsDismantled)
            {
                return Result.Ok();
            }
            if (material.Volume == null || material.Volume == 0)
            {
                return Result.Ok();
            }

            if (material.IndmMaterial == null)
            {
                return Result.Fail("");
            }
            // The assistants' allocations are included through myTask, so a line can draw on stock
            // that an assistant holds.
            var availableVolumeResult = await _GetAvailableVolume(material.IndmMaterialId, myTask);
            if (availableVolumeResult.IsFailed)
            {
                return Result.Fail("");
            }

            if (material.IndmMaterial == null)
            {
                var indmMaterial = await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(material.IndmMaterialId);
                material.IndmMaterial = _GetConfigurationMaterial(indmMaterial);
            }

            // When there are no allocation rows the total is null, null < Volume is false, and
            // this check passes. The location check below then sums 0 and fails instead.
            if (material.IndmMaterial?.IsNoStock != true && availableVolumeResult.Value < material.Volume)
            {
                return Result.Fail("");
            }

            var volumeByWarehouse = new List<MaterialAllocationSuccess>();
            foreach (var reason in availableVolumeResult.Successes)
            {
                if (reason is MaterialAllocationSuccess success)
                {
                    volumeByWarehouse.Add(success);
                }
            }

            // Both names start on the same list, but Where builds new lists, so volumeByWarehouse
            // stays unfiltered for the returned value.
            var volumeBySelectedWarehouse = volumeByWarehouse;

            if (!String.IsNullOrEmpty(material.Warehouse))
            {
                volumeBySelectedWarehouse = volumeBySelectedWarehouse.Where(x => x.Warehouse == material.Warehouse).ToList();
            }
            if (!String.IsNullOrEmpty(material.WarehouseDetail))
            {
                volumeBySelectedWarehouse = volumeBySelectedWarehouse.Where(x => x.WarehouseDetail == material.WarehouseDetail).ToList();
            }
            if (!String.IsNullOrEmpty(material.BatchNumber))
            {
                volumeBySelectedWarehouse = volumeBySelectedWarehouse.Where(x => x.BatchNumber == material.BatchNumber).ToList();
            }

            // Example: requested 4, entries W1 batch X = 3 and W2 batch X = 2. The total of 5
            // passes, but with Warehouse W1 the sum is 3, so the method fails with the message
            // key.
            var volume = volumeBySelectedWarehouse.Sum(x => x.Volume ?? 0);
            if (material.IndmMaterial?.IsNoStock != true && volume < material.Volume)
            {
                return Result.Fail("Msg_UsedVolumeIsHigherThanStockVolume");
            }

            Result<List<MaterialAllocationSuccess>> result = Result.Ok();
            result.WithValue(volumeByWarehouse);

            return result;
        }

        public bool CanAddMaterial(IMyTask myTask)
        {
            return myTask != null && myTask.IsEditable;
        }

        public bool CanDeleteMaterials(IMyTask myTask)
        {
            return myTask != null && myTask.IsEditable;
        }

        public bool CanConfirmMaterials(IMyTask myTask)
        {
            return myTask != null && myTask.IsEditable;
        }

        /// <summary>
        /// A single line can be confirmed only while it is unconfirmed, marked editable and its
        /// task is editable. material must not be null.
        /// </summary>
        public bool CanConfirmMaterial(IMyTask myTask, Material material)
        {
            return material.Status != MaterialStatus.Confirmed && material.IsEditable && CanConfirmMaterials(myTask);
        }

        /// <summary>
        /// Saves one material line as an actual record: a new GUID and an insert when it has no Id,
        /// an update otherwise. For installed or replaced lines it then moves stock by serial or by
        /// quantity and syncs both repositories. Only ArgumentNullException is caught, logged and
        /// reported through InconsistentDataEvent. Other exceptions reach the caller.
        /// </summary>
        public async Task UpsertMaterialAsync(Material material)
        {
            try
            {
                // _GetMaterial shows a missing location on actual records as "N/A". It is turned
                // back into null before mapping, so the placeholder is never stored or compared
                // against allocations.
                material.Warehouse = material.Warehouse == "N/A" ? null : material.Warehouse;
                material.WarehouseDetail = material.WarehouseDetail == "N/A" ? null : material.WarehouseDetail;
                material.OriginalWarehouse = material.OriginalWarehouse == "N/A" ? null : material.OriginalWarehouse;
                material.OriginalWarehouseDetail = material.OriginalWarehouseDetail == "N/A" ? null : material.OriginalWarehouseDetail;

                var dataModelEntity = await _GetDataModelEntity(material);
                if (dataModelEntity == null)
                {
                    return;
                }

                if (String.IsNullOrEmpty(material.Id))
                {
                    dataModelEntity.GedmGlobalId = Guid.NewGuid().ToString();
                    dataModelEntity = await _dataContext.Value.IndmConfirmationMaterial.InsertAsync(dataModelEntity);

                    // The Id assigned by the insert is copied back, so a second save of the same
                    // Material becomes an update instead of a duplicate insert.
                    material.Id = dataModelEntity.Id;
                }
                else
                {
                    await _dataContext.Value.IndmConfirmationMaterial.UpdateAsync(dataModelEntity);
                }

                if (material.IsInstalled || material.IsReplaced)
                {
                    // Serial-numbered materials move stock by flipping one allocation row per
                    // serial. All others move stock by quantity at a warehouse, detail and batch.
                    if (material.IndmMaterial?.IndmIsSerialNoRequired == true)
                    {
                        await _UpdateStockAmount(material);
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(material.OriginalWarehouse))
                        {
                            // When the location changed, the original quantity is handed back at
                            // the old location by passing a negative amount. This uses the current
                            // batch number. Example: original 3 at W1, smallest W1 row 2, which
                            // becomes 5.
                            if (material.OriginalWarehouse != material.Warehouse || material.OriginalWarehouseDetail != material.WarehouseDetail)
                            {
                                await _UpdateStockAmount(material.IndmMaterialId, 0 - (material.OriginalVolume ?? 0), material.OriginalWarehouse, material.OriginalWarehouseDetail, material.BatchNumber);
                            }
                        }

                        // There was no previous location and one is now chosen, so the full
                        // quantity is consumed there.
                        // Example: original 3, now 5, previously no warehouse → consume 5.
                        if (String.IsNullOrWhiteSpace(material.OriginalWarehouse)
                            && !String.IsNullOrWhiteSpace(material.Warehouse))
                        {
                            var volumeToBeAdded = material.Volume ?? 0;
                            await _UpdateStockAmount(material.IndmMaterialId, volumeToBeAdded, material.Warehouse, material.WarehouseDetail, material.BatchNumber);
                        }
                        else
                        {
                            // Staying at the same location consumes only the difference, and a
                            // move consumes the full new volume. Example: same place, 3 to 5
                            // consumes 2, and 5 to 3 passes -2, which returns 2. Moving 5 to W2
                            // consumes 5 there.
                            var volumeToBeUpdated = material.Warehouse == material.OriginalWarehouse && material.WarehouseDetail == material.OriginalWarehouseDetail
                                                    ? (material.Volume ?? 0) - (material.OriginalVolume ?? 0) : material.Volume ?? 0;
                            await _UpdateStockAmount(material.IndmMaterialId, volumeToBeUpdated, material.Warehouse, material.WarehouseDetail, material.BatchNumber);
                        }
                    }
                }

                // Both repositories are synced after the write so the saved line and the changed
                // allocations are pushed and reloaded together.
                await _dataContext.Value.IndmConfirmationMaterial.SyncAsync();
                await _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync();
            }
            catch (ArgumentNullException ane)
            {
                _logger.Value.Log(AnalyticsName.Error,
                                 $"Cannot save IndmConfirmationMaterial. Exception {ane.Message} (ParamName{ane.ParamName})",
                                 ane,
                                 LogPriority.High
                                );
                _eventAggregator.GetEvent<InconsistentDataEvent>().Publish();
            }
        }

        /// <summary>
        /// Consumes amount from the allocation rows at one exact material, warehouse, detail and
        /// batch, starting with the smallest row. A null amount, a zero amount or no matching rows
        /// change nothing. A negative amount increases the smallest row.
        /// </summary>
        private async Task _UpdateStockAmount(string indmMaterialId, decimal? actualIndmVolume, string warehouse, string warehouseDetail, string batchNumber)
        {
            if (actualIndmVolume == null)
            {
                return;
            }

            var allocation = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IsdmConfigurationMaterialId == indmMaterialId
                                                                                                       && x.IndmWarehouse == warehouse
                                                                                                       && x.IndmWarehouseDetail == warehouseDetail
                                                                                                       && x.IndmBatchNumber == batchNumber);

            // Ascending quantity order means small leftovers are used up and deleted before larger
            // rows are touched.
            var allocations = allocation.OrderBy(x => x.IndmQuantity).ToList();

            var remainingVolume = actualIndmVolume.Value;

            var smallestAllocation = allocations.FirstOrDefault();
            if (allocations.Any())
            {
                // The first row is held in smallestAllocation, so it is removed here and the list
                // keeps only the rows still waiting.
                allocations.RemoveAt(0);
            }
            while (remainingVolume != 0 && smallestAllocation != null)
            {
                // A row larger than what remains absorbs it all. Example: rows 2 and 5, consume 4:
                // the 2 row is deleted, 2 remains, and the 5 row becomes 3.
                if (smallestAllocation.IndmQuantity > remainingVolume)
                {
                    smallestAllocation.IndmQuantity = smallestAllocation.IndmQuantity - remainingVolume;
                    await _dataContext.Value.IsdmConfigurationMaterialAllocation.UpdateAsync(smallestAllocation);

                    remainingVolume = 0;
                }
                else if (allocations.Any())
                {
                    // The current row is used up completely, so it is deleted and the next
                    // smallest row takes over. The Any check guarantees RemoveAt(0) has an
                    // element.
                    remainingVolume = remainingVolume - smallestAllocation.IndmQuantity;
                    await _dataContext.Value.IsdmConfigurationMaterialAllocation.DeleteAsync(smallestAllocation);

                    smallestAllocation = allocations.FirstOrDefault();
                    allocations.RemoveAt(0);
                }
                else
                {
                    // The last row is set to 0 rather than going negative, and any excess is
                    // dropped. Example: rows 2 and 5, consume 10: the 2 row is deleted and the 5
                    // row becomes 0.
                    smallestAllocation.IndmQuantity = 0;
                    remainingVolume = 0;
                    await _dataContext.Value.IsdmConfigurationMaterialAllocation.UpdateAsync(smallestAllocation);
                }
            }
        }

        /// <summary>
        /// Serial-numbered stock keeps one allocation row per serial, with quantity 1 while
        /// available and 0 once used. Only the volume transitions 0 to 1, 1 to 0, and 1 to 1 with a
        /// new serial change anything. Other volumes are ignored, and rows are matched by serial
        /// alone, not by location.
        /// </summary>
        private async Task _UpdateStockAmount(Material material)
        {
            const int tmpVolume = 1;

            // With the volume and serial unchanged since loading, stock already reflects this line
            // and no row is touched.
            if (material.Volume == material.OriginalVolume
                && material.SerialNumber == material.OriginalSerialNumber)
            {
                return;
            }

            var allocations = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IsdmConfigurationMaterialId == material.IndmMaterialId);

            var allocationsBySerialNumber = allocations.OrderBy(x => x.IndmQuantity).ToList();

            if (material.IsInstalled || material.IsReplaced)
            {
                // Newly installed unit: its serial's row drops to 0. OriginalVolume null counts as
                // 0, which covers lines never confirmed before.
                if (material.Volume == tmpVolume && (material.OriginalVolume ?? 0) == 0)
                {
                    var allocation = allocationsBySerialNumber.FirstOrDefault(x => x.IndmSerialNumber == material.SerialNumber);
                    if (allocation != null)
                    {
                        allocation.IndmQuantity = 0;
                        await _dataContext.Value.IsdmConfigurationMaterialAllocation.UpdateAsync(allocation);
                    }
                }

                // Unit removed: the serial's row goes back to 1. DeleteMaterialAsync reaches this
                // branch by setting Volume to 0 first.
                if ((material.Volume ?? 0) == 0 && material.OriginalVolume == tmpVolume)
                {
                    var allocation = allocationsBySerialNumber.FirstOrDefault(x => x.IndmSerialNumber == material.SerialNumber);
                    if (allocation != null)
                    {
                        allocation.IndmQuantity = 1;
                        await _dataContext.Value.IsdmConfigurationMaterialAllocation.UpdateAsync(allocation);
                    }
                }

                // Serial swapped at volume 1: the new serial is consumed and the old one released.
                // Example: S1 to S2 sets S2 to 0 and S1 to 1.
                if (material.Volume == tmpVolume && material.OriginalVolume == tmpVolume && material.SerialNumber != material.OriginalSerialNumber)
                {
                    var selectedAllocation = allocationsBySerialNumber.FirstOrDefault(x => x.IndmSerialNumber == material.SerialNumber);
                    var originalAllocation = allocationsBySerialNumber.FirstOrDefault(x => x.IndmSerialNumber == material.OriginalSerialNumber);
                    if (selectedAllocation != null)
                    {
                        selectedAllocation.IndmQuantity = 0;
                        await _dataContext.Value.IsdmConfigurationMaterialAllocation.UpdateAsync(selectedAllocation);
                    }

                    if (originalAllocation != null)
                    {
                        originalAllocation.IndmQuantity = 1;
                        await _dataContext.Value.IsdmConfigurationMaterialAllocation.UpdateAsync(originalAllocation);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for a null material, a material with no Id, or a record that no longer
        /// exists. Otherwise it deletes the record, gives the stock back for installed or replaced
        /// lines, and syncs both repositories.
        /// </summary>
        public async Task DeleteMaterialAsync(Material material)
        {
            if (material == null || String.IsNullOrEmpty(material.Id))
            {
                return;
            }

            //IndmConfirmationMaterial
            var item = await _dataContext.Value.IndmConfirmationMaterial.GetAsync(material.Id);
            if (item == null)
            {
                return;
            }

            //IndmConfirmationMaterial
            await _dataContext.Value.IndmConfirmationMaterial.DeleteAsync(item);

            if (material.IsInstalled || material.IsReplaced)
            {
                if (material.IndmMaterial?.IndmIsSerialNoRequired ?? false)
                {
                    material.Volume = default(decimal);
                    await _UpdateStockAmount(material);
                }
                else
                {
                    // This parses as (0 - OriginalVolume) ?? 0: an original of 3 hands back 3 at
                    // the line's current location, and a null original passes 0, which changes
                    // nothing.
                    await _UpdateStockAmount(material.IndmMaterialId, 0 - material.OriginalVolume ?? 0, material.Warehouse, material.WarehouseDetail, material.BatchNumber);
                }
            }

            await _dataContext.Value.IndmConfirmationMaterial.SyncAsync();
            await _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync();
        }

        /// <summary>
        /// Returns Ok(null) for a blank id, an unknown material or a material with no allocation
        /// rows, and Ok(0) with one "N/A" entry for no-stock materials. Otherwise the value is the
        /// total, with one MaterialAllocationSuccess per warehouse, detail and batch. The success
        /// entries are what the confirmation and availability methods read.
        /// </summary>
        private async Task<Result<decimal?>> _GetAvailableVolume(string confMaterialId, IMyTask myTask = null)
        {
            if (confMaterialId.IsNullOrWhiteSpace())
            {
                return Result.Ok((decimal?)null);
            }

            var configurationMaterial = await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(confMaterialId);

            if (configurationMaterial == null)
            {
                return Result.Ok((decimal?)null);
            }

            if (configurationMaterial.IndmNoStock)
            {
                var result = Result.Ok((decimal?)0m);
                var configurationUnit = await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(configurationMaterial.IndmQuantityUnitId);
                string configurationMaterialUnitName = configurationUnit?.GedmName ?? "";
                // No-stock materials have no real location, so a single entry with "N/A" places
                // and volume 0 is added. The confirmation code later turns "N/A" back into null.
                result.WithSuccess(new MaterialAllocationSuccess("N/A", "N/A", 0, configurationMaterialUnitName, "", ""));
                return result;
            }

            var employee = await _employeeService.GetLoggedEmployee();

            var allocations = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IsdmConfigurationMaterialId == confMaterialId
                                                                                                            && (x.IndmEmployeeAllocationId == employee.Id || x.IndmEmployeeAllocationId == null));
            var allocationsList = allocations.ToList();


            //assitants materials
            if (_localEnvironmentService.IsAllowedFeature(Features.CallarelAssistants) && myTask != null && myTask.HasAssistants)
            {
                var assistantTasks = await _myTaskService.GetAssistentsTasksAsync(myTask);
                var assistantEmployeeIds = assistantTasks.Select(x => x.EmployeeId).Distinct().ToList();
                foreach (var assistantEmployeeId in assistantEmployeeIds)
                {
                    var assistantAllocations = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IsdmConfigurationMaterialId == confMaterialId
                                                                                                   && x.IndmEmployeeAllocationId == assistantEmployeeId);

                    allocationsList.AddRange(assistantAllocations);
                }
            }

            if (allocationsList.Any())
            {
                // The total covers every row, including batches left out of the per-location
                // entries below.
                var total = new decimal?(allocationsList.Select(x => x.IndmQuantity).Sum());
                Result<decimal?> result = Result.Ok(total);

                var byWarehouse = allocationsList.GroupBy(x => x.IndmWarehouse).ToList();
                foreach (var groupByWarehouse in byWarehouse)
                {
                    var byDetail = groupByWarehouse.GroupBy(x => x.IndmWarehouseDetail);
                    foreach (var groupByDetail in byDetail)
                    {
                        var byBatch = groupByDetail.GroupBy(x => x.IndmBatchNumber);
                        foreach (var groupByBatch in byBatch)
                        {
                            var volume = groupByBatch.Select(x => x.IndmQuantity).Sum();

                            // A named batch with zero volume is listed only when the setting
                            // allows empty batches. Example: W1/D1 batch B1 = 0 is skipped, while
                            // W1/D1 with no batch = 0 is kept.
                            if (_materialSettings.CanShowEmptyBatches || volume != 0m || groupByBatch.Key.IsNullOrEmpty())
                            {
                                // Serials of rows still in stock are joined with "||" into one
                                // string per entry, and rows at quantity 0 are left out.
                                var serialNumbers = string.Join(@"||", groupByBatch.Where(x => x.IndmQuantity != 0m).Select(x => x.IndmSerialNumber).ToList());

                                // The unit name is resolved again for every entry. The lookup
                                // inputs do not change inside the loop, so every entry gets the
                                // same unit.
                                var configurationMaterialUnitId = (await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(confMaterialId))?.IndmQuantityUnitId ?? "";
                                string configurationMaterialUnitName = configurationMaterialUnitId.IsNullOrWhiteSpace()
                                                                        ? ""
                                                                        : (await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(configurationMaterialUnitId))?.GedmName ?? "";

                                result.WithSuccess(new MaterialAllocationSuccess(groupByWarehouse.Key, groupByDetail.Key, volume, configurationMaterialUnitName, groupByBatch.Key, serialNumbers));
                            }
                        }

                    }
                }

                return result;
            }
            return Result.Ok((decimal?)null);
        }

        /// <summary>
        /// Null in gives null out. AvailableVolume is not set here, so callers that need it fill it
        /// in themselves.
        /// </summary>
        private ConfigurationMaterial _GetConfigurationMaterial(IsdmConfigurationMaterial item)
        {
            if (item == null)
            {
                return null;
            }

            return new ConfigurationMaterial
            {
                Id = item.Id,
                GedmLocalId = item.GedmLocalId,
                Name = item.GedmName,

                IndmIsSerialNoRequired = item.IndmIsSerialNoRequired,
                QuantityUnitId = item.IndmQuantityUnitId,
                IsNoStock = item.IndmNoStock
            };
        }

        /// <summary>
        /// Maps a confirmation record to a Material and keeps the Original fields that
        /// UpsertMaterialAsync compares against to find what changed. Status is Confirmed only when
        /// the actual allocation id is set, and callers may override it.
        /// </summary>
        private async Task<Material> _GetMaterial(IndmConfirmationMaterial item)
        {
            if (item == null)
            {
                return null;
            }

            var material = new Material
            {
                Id = item.Id,
                Name = item.GedmName,

                ExternalReferenceId = item.IndmExternalReferenceId,
                IsBillable = item.IndmBillable,
                Note = item.IndmNote,
                Attachments = new List<IAttachment>(),
                ResourceAllocationId = item.IndmActualResourceAllocationId ?? item.IndmPlanResourceAllocationId,
                Volume = item.IndmVolume,
                Status = String.IsNullOrEmpty(item.IndmActualResourceAllocationId) ? MaterialStatus.NotConfirmed : MaterialStatus.Confirmed,

                IndmMaterialId = item.IndmMaterialId,
                IndmVolumeUnitId = item.IndmVolumeUnitId,
                EntityType = item.GedmEntityType,

                IsInstalled = Convert.ToBoolean(item.IndmIsInstalled),
                IsDismantled = Convert.ToBoolean(item.IndmIsDismantled),
                IsReplaced = Convert.ToBoolean(item.IndmIsReplaced),
                IsScrapped = Convert.ToBoolean(item.IndmIsScrapped),

                SerialNumber = item.IndmSerialNoInstalled,
                OriginalSerialNumber = item.IndmSerialNoInstalled,
                ExchangeSerialNumber = item.IndmSerialNoDismantled,
                BatchNumber = item.IndmBatchNumber
            };


            // Only confirmed lines have already consumed stock, so an unconfirmed line keeps
            // OriginalVolume null, which later stock updates treat as 0.
            if (material.Status == MaterialStatus.Confirmed)
            {
                material.OriginalVolume = material.Volume;
            }

            // Plan records keep their raw location. On actual records a blank location becomes
            // "N/A". The Original copies let a save tell whether the line moved.
            material.Warehouse = item.IndmObjectType == IndmConfirmationObjectType.Plan ? item.IndmWarehouse : (item.IndmWarehouse.IsNullOrWhiteSpace() ? "N/A" : item.IndmWarehouse);
            material.WarehouseDetail = item.IndmObjectType == IndmConfirmationObjectType.Plan ? item.IndmWarehouseDetail : (item.IndmWarehouseDetail.IsNullOrWhiteSpace() ? "N/A" : item.IndmWarehouseDetail);
            material.OriginalWarehouse = material.Warehouse;
            material.OriginalWarehouseDetail = material.WarehouseDetail;

            //IsdmConfigurationQuantityUnit
            if (!item.IndmVolumeUnitId.IsNullOrEmpty())
            {
                var configurationQuantityUnit = await _dataContext.Value.IsdmConfigurationQuantityUnit.GetAsync(item.IndmVolumeUnitId);
                material.VolumeUnit = configurationQuantityUnit?.GedmName;
            }

            //IsdmConfigurationMaterial
            if (!item.IndmMaterialId.IsNullOrEmpty())
            {
                var configurationMaterial = await _dataContext.Value.IsdmConfigurationMaterial.GetAsync(item.IndmMaterialId);

                material.IndmMaterial = _GetConfigurationMaterial(configurationMaterial);
            }

            // The displayed serials are kept only for serial-required materials in a state that
            // uses them. OriginalSerialNumber still holds the stored installed serial, so a switch
            // to a different serial is detected.
            material.SerialNumber = (material.IndmMaterial?.IndmIsSerialNoRequired ?? false) && (material.IsInstalled || material.IsReplaced) ? item.IndmSerialNoInstalled : string.Empty;
            material.ExchangeSerialNumber = (material.IndmMaterial?.IndmIsSerialNoRequired ?? false) && (material.IsDismantled || material.IsReplaced) ? item.IndmSerialNoDismantled : string.Empty;

            return material;
        }

        /// <summary>
        /// Builds the record to save: a new one when the material has no Id, otherwise the stored
        /// one, throwing InvalidOperationException if it is gone. The record is always marked
        /// Actual and bound to the material's allocation id.
        /// </summary>
        private async Task<IndmConfirmationMaterial> _GetDataModelEntity(Material material)
        {
            const int tmpVolume = 1;

            //IndmConfirmationMaterial
            IndmConfirmationMaterial item;
            if (String.IsNullOrEmpty(material?.Id))
            {
                item = new IndmConfirmationMaterial();
            }
            else
            {
                item = await _dataContext.Value.IndmConfirmationMaterial.GetAsync(material.Id);
                if (item == null)
                {
                    throw new InvalidOperationException($"Can't load IndmConfirmationMaterial Id = {material.Id}");
                }
            }

            item.GedmName = material.Name;
            item.IndmExternalReferenceId = material.ExternalReferenceId;
            item.IndmActualResourceAllocationId = material.ResourceAllocationId;
            item.IndmObjectType = IndmConfirmationObjectType.Actual;
            item.IndmBillable = material.IsBillable;
            item.IndmNote = material.Note;
            item.IndmVolume = material.Volume;
            item.IndmMaterialId = material.IndmMaterialId;
            item.IndmVolumeUnitId = material.IndmVolumeUnitId;
            item.GedmEntityType = material.EntityType;

            item.IndmIsInstalled = material.IsInstalled;
            item.IndmIsDismantled = material.IsDismantled;
            item.IndmIsReplaced = material.IsReplaced;
            item.IndmIsScrapped = material.IsScrapped;

            // Serials are stored only for serial-required materials with volume exactly 1 and the
            // matching state. Any other volume stores null for both.
            item.IndmSerialNoInstalled = (material.IndmMaterial?.IndmIsSerialNoRequired ?? false) && (material.IsInstalled || material.IsReplaced) && material.Volume == tmpVolume ? material.SerialNumber : null;
            item.IndmSerialNoDismantled = (material.IndmMaterial?.IndmIsSerialNoRequired ?? false) && (material.IsDismantled || material.IsReplaced) && material.Volume == tmpVolume ? material.ExchangeSerialNumber : null;

            item.IndmWarehouse = material.Warehouse;
            item.IndmWarehouseDetail = material.WarehouseDetail;
            item.IndmBatchNumber = material.BatchNumber;

            return item;
        }

        /// <summary>
        /// Treats two configuration materials as equal when their GedmLocalId matches. A null id
        /// hashes to 0.
        /// </summary>
        class ConfigurationMaterialEqualityComparer : IEqualityComparer<ConfigurationMaterial>
        {
            public bool Equals(ConfigurationMaterial x, ConfigurationMaterial y)
            {
                return x.GedmLocalId == y.GedmLocalId;
            }

            public int GetHashCode(ConfigurationMaterial obj)
            {
                return obj?.GedmLocalId?.GetHashCode() ?? default;
            }
        }

        #region Billable Attribute for CALLAREL

        /// <summary>
        /// True when the line's serial appears among the material's allocation rows. Rows are
        /// checked whatever their quantity or employee, and each location filter applies only when
        /// the value is non-null, so an empty string still filters.
        /// </summary>
        public async Task<bool> CheckSerialNumber(Material material)
        {
            var isdmConfigurationMaterialAllocations = await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetAllAsync(x => x.IsdmConfigurationMaterialId == material.IndmMaterialId);

            var isdmConfigurationMaterialAllocationsList = isdmConfigurationMaterialAllocations.ToList();

            if (material.Warehouse != null)
            {
                isdmConfigurationMaterialAllocationsList = isdmConfigurationMaterialAllocationsList.Where(x => x.IndmWarehouse == material.Warehouse).ToList();
            }

            if (material.WarehouseDetail != null)
            {
                isdmConfigurationMaterialAllocationsList = isdmConfigurationMaterialAllocationsList.Where(x => x.IndmWarehouseDetail == material.WarehouseDetail).ToList();
            }

            if (material.BatchNumber != null)
            {
                isdmConfigurationMaterialAllocationsList = isdmConfigurationMaterialAllocationsList.Where(x => x.IndmBatchNumber == material.BatchNumber).ToList();
            }

            return isdmConfigurationMaterialAllocationsList.Select(x => x.IndmSerialNumber).ToList().Contains(material.SerialNumber);
        }

        /// <summary>
        /// Reads the billing type of a service or project order item. The line counts as billable
        /// unless the type equals one of two fixed ids. When the stored id is SHA-256 encoded, both
        /// ids are first converted with GenerateHashId so the compared forms match.
        /// </summary>
        public async Task<bool> GetIsBillableFlagFromOrderItem(string orderItemId, bool isService)
        {
            IndmConfirmationOrderItem orderItem;

            if (isService)
            {
                orderItem = await _dataContext.Value.IsdmConfirmationServiceOrderItem.GetAsync(orderItemId);
            }
            else
            {
                orderItem = await _dataContext.Value.IsdmConfirmationProjectOrderItem.GetAsync(orderItemId);
            }

            var hashedPermissionId = "G";
            var hashedPermissionIdSusep = "K";

            if (orderItem?.IndmBillingTypeId.IsEncodedSha256() == true)
            {
                hashedPermissionId = hashedPermissionId.GenerateHashId();
                hashedPermissionIdSusep = hashedPermissionIdSusep.GenerateHashId();
            }

            // A missing item or blank type is billable. The second id is compared after
            // upper-casing the stored value, and the first is compared exactly.
            return orderItem == null || orderItem.IndmBillingTypeId.IsNullOrWhiteSpace() || (orderItem.IndmBillingTypeId != hashedPermissionId && orderItem.IndmBillingTypeId.ToUpper() != hashedPermissionIdSusep);
        }

        #endregion Billable Attribute for CALLAREL

        /// <summary>
        /// Confirms every unconfirmed line whose material does not require a serial, with a single
        /// sync before and after instead of one per line. Results are discarded, so a line needing
        /// a warehouse or batch choice simply stays unconfirmed.
        /// </summary>
        public async Task ConfirmMaterialsAsync(IList<Material> items, IMyTask myTaskItem)
        {
            await _dataContext.Value.IndmConfirmationMaterial.SyncAsync();

            foreach (var item in items.Where(x => x.Status == MaterialStatus.NotConfirmed && x.IndmMaterial?.IndmIsSerialNoRequired != true))
            {
                await _ConfirmMaterial(item, myTaskItem, false);
            }

            await _dataContext.Value.IndmConfirmationMaterial.SyncAsync();
        }

        /// <summary>
        /// Callers get null, not a failed Result, for a null or already confirmed material.
        /// </summary>
        public async Task<Result<Material>> ConfirmMaterialAsync(Material material, IMyTask myTaskItem)
        {
            if (material == null || material.Status == MaterialStatus.Confirmed)
            {
                return null;
            }

            return await _ConfirmMaterial(material, myTaskItem);
        }

        /// <summary>
        /// Creates the actual record from the plan record of the same material, allocation and
        /// external reference. It fails with an empty message when there is no plan or an actual
        /// already exists. Non-serial installed or replaced lines get their location chosen and
        /// stock consumed, and any other line is returned unsaved.
        /// </summary>
        private async Task<Result<Material>> _ConfirmMaterial(Material material, IMyTask myTaskItem, bool canSynchronize = true)
        {
            int tmpVolume = 1;
            if (canSynchronize)
            {
                await Sync();
            }
            var materials = await _dataContext.Value.IndmConfirmationMaterial.GetAllAsync(x => x.IndmMaterialId == material.IndmMaterialId
                                                                                               && (x.IndmActualResourceAllocationId == material.ResourceAllocationId
                                                                                                  || x.IndmPlanResourceAllocationId == material.ResourceAllocationId));
            // The external reference is matched in memory after the query, so lines of the same
            // material on different references are kept apart.
            materials = materials.Where(x => x.IndmExternalReferenceId == material.ExternalReferenceId).ToList();

            var mtlPlan = materials.FirstOrDefault(x => x.IndmObjectType == IndmConfirmationObjectType.Plan);

            var mtlActual = materials.FirstOrDefault(x => x.IndmObjectType == IndmConfirmationObjectType.Actual);

            if (mtlPlan == null || mtlActual != null)
            {
                return Result.Fail("");
            }

            Result<Material> result = Result.Ok();

            mtlActual = new IndmConfirmationMaterial();

            // Everything but identity, kind, plan link and bookkeeping fields is copied, so the
            // new record starts with the plan's volume, flags and location.
            mtlPlan.CopyPropertiesTo(mtlActual, excludeProperties: new[] { "Id", "IndmObjectType", "IndmPlanResourceAllocationId", "Version", "GedmSequenceNumberInternal" });

            // A serial-required plan with a volume other than 1 gets a null volume, so it is not
            // confirmed as one serial's worth.
            if (material.IndmMaterial?.IndmIsSerialNoRequired == true && mtlPlan.IndmVolume != tmpVolume)
            {
                mtlActual.IndmVolume = null;
            }

            mtlActual.IndmObjectType = IndmConfirmationObjectType.Actual;
            mtlActual.IndmActualResourceAllocationId = mtlPlan.IndmPlanResourceAllocationId;

            if (material.IndmMaterial?.IndmIsSerialNoRequired != true &&
                     (mtlActual.IndmIsInstalled == true || mtlActual.IndmIsReplaced == true))
            {
                // Available stock includes the assistants. Entries are summed per warehouse and
                // detail, and separately per batch, to see whether the location and batch are
                // unambiguous.
                var availableVolumes = (await GetAvailableVolume(material.IndmMaterialId, myTaskItem)).Successes.Select(x => x as MaterialAllocationSuccess).Where(x => x != null).ToList();

                var volumesByWarehouse = new List<WareHouseInfo>();
                foreach (var warehouse in availableVolumes.GroupBy(x => x.Warehouse))
                {
                    foreach (var detail in warehouse.GroupBy(x => x.WarehouseDetail))
                    {
                        var volume = detail.Sum(x => x.Volume);
                        var unit = detail.FirstOrDefault()?.VolumeUnit;
                        var wareHouseInfo = new WareHouseInfo(warehouse.Key, detail.Key, volume, unit);
                        volumesByWarehouse.Add(wareHouseInfo);
                    }
                }
                var volumesByBatchNumber = new List<BatchNumberInfo>();
                foreach (var batch in availableVolumes.GroupBy(x => x.BatchNumber))
                {
                    var volume = batch.Sum(x => x.Volume);
                    var unit = batch.FirstOrDefault()?.VolumeUnit;
                    var batchNumberInfo = new BatchNumberInfo(batch.Key, volume, unit);
                    volumesByBatchNumber.Add(batchNumberInfo);
                }

                // At most one location and one batch means the choice is automatic. Example: only
                // W1/D1 batch B1 exists, so it is assigned and the plan volume is consumed there.
                // With W1 and W2 both present, a reason is added and nothing is saved.
                if (volumesByWarehouse.Count < 2 && volumesByBatchNumber.Count < 2)
                {
                    var volumeByWarehouse = volumesByWarehouse.FirstOrDefault();
                    var volumeByBatchNumber = volumesByBatchNumber.FirstOrDefault();

                    mtlActual.IndmWarehouse = volumeByWarehouse?.Name;
                    mtlActual.IndmWarehouseDetail = volumeByWarehouse?.Detail;
                    mtlActual.IndmBatchNumber = volumeByBatchNumber?.Number;

                    // With no entries at all both counts are 0, so the fields become null and
                    // stock is taken from null-location rows if any exist. A null volume consumes
                    // nothing.
                    await _UpdateStockAmount(mtlActual.IndmMaterialId, mtlActual.IndmVolume, volumeByWarehouse?.Name, volumeByWarehouse?.Detail, volumeByBatchNumber?.Number);
                }
                else
                {
                    if (volumesByWarehouse.Count > 1)
                    {
                        result.WithReason(new MultipleMaterialWarehousesAvailableReason());
                    }
                    if (volumesByBatchNumber.Count > 1)
                    {
                        result.WithReason(new MultipleMaterialBatchesAvailableReason());
                    }
                }
                // Result.Ok() starts with no reasons, so only the two multiple-choice reasons
                // above can block the insert.
                if (!result.Reasons.Any())
                {
                    mtlActual.GedmGlobalId = Guid.NewGuid().ToString();
                    // A no-stock material's single entry carries "N/A", which is stored as null
                    // instead.
                    mtlActual.IndmWarehouse = mtlActual.IndmWarehouse == "N/A" ? null : mtlActual.IndmWarehouse;
                    mtlActual.IndmWarehouseDetail = mtlActual.IndmWarehouseDetail == "N/A" ? null : mtlActual.IndmWarehouseDetail;
                    mtlActual = await _dataContext.Value.IndmConfirmationMaterial.InsertAsync(mtlActual);

                    if (canSynchronize)
                    {
                        await _dataContext.Value.IndmConfirmationMaterial.SyncAsync();
                        await _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync();
                    }
                }
            }

            var material2 = await _GetMaterial(mtlActual);
            // The Id stays empty when nothing was inserted. The location fields are then cleared
            // so the caller chooses them, and a later UpsertMaterialAsync inserts the line as new.
            if (string.IsNullOrEmpty(material2.Id))
            {
                material2.Warehouse = material2.WarehouseDetail = material2.OriginalWarehouse = material2.OriginalWarehouseDetail = material2.BatchNumber = null;
            }
            return result.WithValue(material2);
        }
    }
}

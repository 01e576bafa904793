/*
 * Handles materials on tasks: building them from configuration materials or scanned codes, listing
 * and syncing, saving, deleting and confirming them, and checking availability, serial numbers,
 * available volume and billability. Synchronous Can checks decide what a task allows before the
 * async actions run.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMaterialService
    {
        /// <summary>
        /// isBillable defaults to true, the opposite of the force flags, which default to false.
        /// </summary>
        Task<Material> GetMaterialAsync(ConfigurationMaterial configurationMaterial, MaterialEntityType entityType, bool isBillable = true);
        Task<List<Material>> GetMaterialsAsync(IMyTask myTask);
        Task<List<Material>> GetMaterialsAsync(IMyTask myTask, IndmConfirmationObjectType materialType);
        /// <summary>
        /// Returns a list, so one scanned code can yield several materials.
        /// </summary>
        Task<List<Material>> GetMaterialsAsync(string scannedCode, MaterialEntityType entityType, bool isBillable = true);
        Task<List<ConfigurationMaterial>> GetConfigurationMaterials(bool canForceSynchronization = false);
        Task<List<ConfigurationMaterial>> GetConfigurationMaterials(IMyTask myTask, bool canForceSynchronization = false);
        Task<ServiceRequestItem> GetServiceRequestItemAsync(ConfigurationMaterial cm);
        Task DeleteMaterialAsync(Material material);
        Task UpsertMaterialAsync(Material material);
        /// <summary>
        /// Returns a Result carrying the confirmed Material, while the list form below returns a
        /// bare Task with no per-item result.
        /// </summary>
        Task<Result<Material>> ConfirmMaterialAsync(Material material, IMyTask myTaskItem);
        Task ConfirmMaterialsAsync(IList<Material> items, IMyTask myTaskItem);
        /// <summary>
        /// Returns a Result holding a list of MaterialAllocationSuccess; myTask is optional and
        /// defaults to null.
        /// </summary>
        Task<Result<List<MaterialAllocationSuccess>>> IsAvailableAsync(Material material, IMyTask myTask = null);
        /// <summary>
        /// Warehouse, warehouse detail and batch number are optional and default to null.
        /// </summary>
        Task<List<string>> GetSerialNumbers(string configurationMaterialId, IMyTask myTask, string warehouse = null,
            string warehouseDetail = null, string batchNumber = null);

        /// <summary>
        /// Overloads with and without the task; each Result holds a nullable decimal, so a success
        /// can still carry no volume.
        /// </summary>
        Task<Result<decimal?>> GetAvailableVolume(string materialId);
        Task<Result<decimal?>> GetAvailableVolume(string materialId, IMyTask myTask);
        bool CanAddMaterial(IMyTask myTask);
        bool CanDeleteMaterials(IMyTask myTask);
        bool CanConfirmMaterials(IMyTask myTask);
        /// <summary>
        /// Per-material check, beside the task-wide CanConfirmMaterials.
        /// </summary>
        bool CanConfirmMaterial(IMyTask myTask, Material material);
        Task<bool> CheckSerialNumber(Material material);
        Task<bool> GetIsBillableFlagFromOrderItem(string orderItemId, bool isService);
        Task Sync(bool force = false);
    }

}

using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using WELDAVIK.DataModel.Generic;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
	public class MockMaterialService : IMaterialService
	{
		/// <summary>
		/// Materials booked on tasks; a task's materials are those whose ResourceAllocationId
		/// equals the task's Id.
		/// </summary>
		private List<Material> _records;
		/// <summary>
		/// Stock lines. Several entries can share one Id, one per warehouse, detail, batch or
		/// serial, and readers total them by Id.
		/// </summary>
		private List<ConfigurationMaterial> _configurationRecords;
		public const string MaterialNameOilFilter = "Oil filter";
		public const string MaterialNamePrimarySwitch = "Primary switch";
		/// <summary>
		/// A new Guid is generated for each instance, so these ids only match data held by the same
		/// service instance.
		/// </summary>
		public readonly string MaterialIdOilFilter = Guid.NewGuid().ToString();
		public readonly string MaterialIdPrimarySwitch = Guid.NewGuid().ToString();

		public MockMaterialService()
		{
			_PrepareData();
		}

		/// <summary>
		/// Seeds three materials under "ra1", each with its own stock line, plus stock for Screw
		/// (three lines of 10, total 30), Oil (two lines of 10), four serial-numbered Oil filter
		/// lines of 1 each, and Fixation tape. wh is the unit volume for serial items and wt the
		/// bulk volume.
		/// </summary>
		private void _PrepareData()
		{
			int wh = 1;
			int wt = 10;

			_records = new List<Material>();
			_configurationRecords = new List<ConfigurationMaterial>();
			// IndmMaterialId is left unset on this first material, unlike the other two, so a
			// lookup by IndmMaterialId matches no stock line for it.
			var addMaterial = new Material
			{
				Id = MaterialIdPrimarySwitch,
				Name = MaterialNamePrimarySwitch,
				Volume = wh,
				VolumeUnit = "Pcs",
				ResourceAllocationId = "ra1",
				Status = MaterialStatus.NotConfirmed,
				IndmMaterial = new ConfigurationMaterial
				{
					Id = Guid.NewGuid().ToString(),
					Name = MaterialNamePrimarySwitch,
					GedmLocalId = "01.100709",
					AvailableVolume = wh,
					QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
					IndmIsSerialNoRequired = true,
					SerialNumber = "00001"
				}
			};
			_records.Add(addMaterial);
			_configurationRecords.Add(addMaterial.IndmMaterial);
			string indmMaterialId = Guid.NewGuid().ToString();
			addMaterial = new Material
			{
				Id = Guid.NewGuid().ToString(),
				Name = "Secondary switch",
				Volume = wh,
				VolumeUnit = "Pcs",
				ResourceAllocationId = "ra1",
				Status = MaterialStatus.NotConfirmed,
				IndmMaterial = new ConfigurationMaterial
				{
					Id = indmMaterialId,
					Name = "Secondary switch",
					GedmLocalId = "01.100710",
					AvailableVolume = wh,
					QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
					IndmIsSerialNoRequired = true,
					SerialNumber = "00002"
				},
				IndmMaterialId = indmMaterialId,
			};

			_records.Add(addMaterial);
			_configurationRecords.Add(addMaterial.IndmMaterial);

			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = "002",
				Name = "Screw",
				GedmLocalId = "01.257",
				AvailableVolume = wt,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				Warehouse = "WH001",
				WarehouseDetail = "001",
				BatchNumber = "0001.001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = "002",
				Name = "Screw",
				GedmLocalId = "01.257",
				AvailableVolume = wt,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				Warehouse = "WH001",
				WarehouseDetail = "002",
				BatchNumber = "0001.001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = "002",
				Name = "Screw",
				GedmLocalId = "01.257",
				AvailableVolume = wt,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				Warehouse = "WH001",
				WarehouseDetail = "002",
				BatchNumber = "0001.002"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = "003",
				Name = "Oil",
				GedmLocalId = "45689.654",
				AvailableVolume = wt,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "L" },
				Warehouse = "WH001",
				WarehouseDetail = "001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = "003",
				Name = "Oil",
				GedmLocalId = "45689.654",
				AvailableVolume = wt,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "L" },
				Warehouse = "WH002",
				WarehouseDetail = "001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = MaterialIdOilFilter,
				Name = MaterialNameOilFilter,
				GedmLocalId = "22778.110",
				AvailableVolume = wh,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				SerialNumber = "OF001.11001",
				IndmIsSerialNoRequired = true,
				Warehouse = "WH001",
				WarehouseDetail = "001",
				BatchNumber = "OF001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = MaterialIdOilFilter,
				Name = MaterialNameOilFilter,
				GedmLocalId = "22778.110",
				AvailableVolume = wh,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				SerialNumber = "OF001.11002",
				IndmIsSerialNoRequired = true,
				Warehouse = "WH001",
				WarehouseDetail = "001",
				BatchNumber = "OF001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = MaterialIdOilFilter,
				Name = MaterialNameOilFilter,
				GedmLocalId = "22778.110",
				AvailableVolume = wh,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				SerialNumber = "OF001.11003",
				IndmIsSerialNoRequired = true,
				Warehouse = "WH002",
				WarehouseDetail = "002",
				BatchNumber = "OF001"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = MaterialIdOilFilter,
				Name = MaterialNameOilFilter,
				GedmLocalId = "22778.110",
				AvailableVolume = wh,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
				SerialNumber = "OF002.11001",
				IndmIsSerialNoRequired = true,
				Warehouse = "WH001",
				WarehouseDetail = "001",
				BatchNumber = "OF002"
			});
			_configurationRecords.Add(new ConfigurationMaterial
			{
				Id = "004",
				Name = "Fixation tape",
				GedmLocalId = "568.3254",
				AvailableVolume = wt,
				QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "m" }
			});

			addMaterial = new Material
			{
				Id = Guid.NewGuid().ToString(),
				Name = "Primary motor ",
				Volume = wh,
				VolumeUnit = "Pcs",
				ResourceAllocationId = "ra1",
				Status = MaterialStatus.Confirmed,
				IndmMaterial = new ConfigurationMaterial
				{
					Id = "005",
					Name = "Primary motor",
					GedmLocalId = "05.6597134",
					AvailableVolume = wt,
					QuantityUnit = new GedmLocalReference { Id = Guid.NewGuid().ToString(), GedmLocalId = "Pcs" },
					IndmIsSerialNoRequired = true,
					SerialNumber = "000095"
				},
				IndmMaterialId = "005"
			};

			_records.Add(addMaterial);
			_configurationRecords.Add(addMaterial.IndmMaterial);

			// Marks every seeded material as installed, so deleting or upserting one goes through
			// the stock adjustment.
			foreach (var add in _records) { add.IsInstalled = true; }
		}

		/// <summary>
		/// A confirmed material is only set back to NotConfirmed and stays in the list; any other
		/// material is removed. Stock is then returned for installed or replaced materials.
		/// </summary>
		public async Task DeleteMaterialAsync(Material material)
		{
			if (material.Status == MaterialStatus.Confirmed)
			{
				material.Status = MaterialStatus.NotConfirmed;
			}
			else
			{
				_records.Remove(material);
			}
			if (material.IsInstalled || material.IsReplaced)
			{
				if (material.IndmMaterial?.IndmIsSerialNoRequired ?? false)
				{
					// With Volume null and OriginalVolume 1, the serial overload takes its "1 to
					// 0" branch and sets that serial's stock line back to 1.
					material.Volume = default; //To reset available value
					await _UpdateStockAmount(material);
				}
				else
				{
					// Passes the negative of the original quantity. For example, OriginalVolume 3
					// gives -3, and the first stock line with 7 becomes 7 - (-3) = 10.
					await _UpdateStockAmount(material.IndmMaterialId, 0 - material.OriginalVolume.GetValueOrDefault());
				}
			}
		}

		public async Task<List<Material>> GetMaterialsAsync(IMyTask myTask)
		{
			// Filters by the task's Id. It also snapshots the current volume and serial number,
			// which later upserts and deletes compare against to work out stock changes.
			var result = _records.Where(x => x.ResourceAllocationId == myTask.Id).ToList();
			result.ForEach(x => { x.OriginalVolume = x.Volume; x.OriginalSerialNumber = x.SerialNumber; });
			_SetEditablity(result, myTask);
			return result;
		}

		/// <summary>
		/// Builds the same list as the single-argument overload.
		/// </summary>
		public async Task<List<Material>> GetMaterialsAsync(IMyTask myTask, IndmConfirmationObjectType materialType)
		{
			var result = _records.Where(x => x.ResourceAllocationId == myTask.Id).ToList();
			result.ForEach(x => { x.OriginalVolume = x.Volume; x.OriginalSerialNumber = x.SerialNumber; });
			_SetEditablity(result, myTask);
			return result;
		}

		/// <summary>
		/// Copies the task's IsEditable flag onto each material; CanConfirmMaterial later reads it.
		/// </summary>
		private void _SetEditablity(List<Material> materials, IMyTask myTask)
		{
			foreach (var material in materials)
			{
				material.IsEditable = myTask.IsEditable;
			}
		}

		public async Task<Result<decimal?>> GetAvailableVolume(string materialId)
		{
			return await _GetAvailableVolume(materialId);
		}

		public async Task<Result<decimal?>> GetAvailableVolume(string materialId, IMyTask myTask)
		{
			return await _GetAvailableVolume(materialId);
		}

		/// <summary>
		/// A material without an Id gets a new Guid and is added. For installed or replaced items,
		/// stock is then adjusted by the change since the snapshot taken in GetMaterialsAsync.
		/// </summary>
		public async Task UpsertMaterialAsync(Material material)
		{
			if (string.IsNullOrEmpty(material.Id))
			{
				material.Id = Guid.NewGuid().ToString();
				_records.Add(material);
			}

			if (material.IsInstalled|| material.IsReplaced)
			{
				if(material.IndmMaterial?.IndmIsSerialNoRequired ?? false)
				{
					await _UpdateStockAmount(material);
				}
				else
				{
					// Draws only the difference. For example, Volume 5 against OriginalVolume 2
					// takes 3 from stock, and a reduction gives a negative amount that puts stock
					// back.
					await _UpdateStockAmount(material.IndmMaterialId, material.Volume.GetValueOrDefault() - material.OriginalVolume.GetValueOrDefault());
				}
			}
		}

		/// <summary>
		/// Marks the material confirmed, then puts a new instance filled via CopyPropertiesTo in
		/// its place in _records. Callers should keep working with the returned instance, not the
		/// one passed in.
		/// </summary>
		public async Task<Result<Material>> ConfirmMaterialAsync(Material material, IMyTask myTaskItem)
		{
			material.Status = MaterialStatus.Confirmed;
			var newMaterial = new Material();
			material.CopyPropertiesTo(newMaterial);
			_records.Remove(material);
			_records.Add(newMaterial);
			return Result.Ok(newMaterial);
		}

		/// <summary>
		/// Returns one entry per Id. Location, batch and serial fields are kept only when a single
		/// stock line exists for that Id, and AvailableVolume is the sum over the lines. For
		/// example, Screw's three lines give one entry with Warehouse null and AvailableVolume 30.
		/// </summary>
		public async Task<List<ConfigurationMaterial>> GetConfigurationMaterials(bool canForceSynchronization = false)
		{
			var distinct = _configurationRecords.GroupBy(x => x.Id).ToList();
			var result = new List<ConfigurationMaterial>();
			foreach (var group in distinct)
			{
				var firstOfGroup = group.FirstOrDefault();
				var cm = new ConfigurationMaterial()
				{
					Name = firstOfGroup?.Name,
					Id = firstOfGroup?.Id,
					GedmLocalId = firstOfGroup?.GedmLocalId,
					IndmIsSerialNoRequired = firstOfGroup?.IndmIsSerialNoRequired ?? false,
					QuantityUnitId = firstOfGroup?.QuantityUnitId,
					QuantityUnit = firstOfGroup?.QuantityUnit,
					SerialNumber = group.Count() == 1 ? firstOfGroup?.SerialNumber : null,
					Warehouse = group.Count() == 1 ? firstOfGroup?.Warehouse : null,
					WarehouseDetail = group.Count() == 1 ? firstOfGroup?.WarehouseDetail : null,
					BatchNumber = group.Count() == 1 ? firstOfGroup?.BatchNumber : null,
					AvailableVolume = group.Sum(x => x.AvailableVolume)
				};
				result.Add(cm);
			}

			// Sorts by name, then by GedmLocalId.
			result = result.OrderBy(x => x.Name).ThenBy(x => x.GedmLocalId).ToList();

			return result;
		}

		public async Task<List<ConfigurationMaterial>> GetConfigurationMaterials(IMyTask myTask, bool canForceSynchronization = false)
		{
			return await GetConfigurationMaterials();
		}

		/// <summary>
		/// Builds a confirmed material from a configuration entry. IndmMaterial is a separate
		/// instance filled via CopyPropertiesTo, and no Id is set, so a later upsert assigns one.
		/// </summary>
		public async Task<Material> GetMaterialAsync(ConfigurationMaterial cm, MaterialEntityType entityType, bool isBillable = true)
		{
			var result = new Material
			{
				Name = cm.Name,
				IsBillable = isBillable,
				Attachments = new List<IAttachment>(),
				Status = MaterialStatus.Confirmed,
				IndmMaterialId = cm.Id,
				IndmVolumeUnitId = cm.QuantityUnitId,
				VolumeUnit = cm.QuantityUnit?.GedmLocalId,
				EntityType = entityType.ToString(),
				SerialNumber = cm.SerialNumber
			};

			var indmMaterialEntity = new ConfigurationMaterial();
			cm.CopyPropertiesTo(indmMaterialEntity);
			result.IndmMaterial = indmMaterialEntity;

			// Replaces the copied AvailableVolume with the total over all stock lines with that
			// Id, when any exist.
			var cms = _configurationRecords.Where(x => x.Id == cm.Id).ToList();
			if (cms.Any())
			{
				result.IndmMaterial.AvailableVolume = cms.Sum(x => x.AvailableVolume);
			}
			return result;
		}

		public async Task<ServiceRequestItem> GetServiceRequestItemAsync(ConfigurationMaterial cm)
		{
			return new ServiceRequestItem()
			{
				Name = cm.Name,
				Reference = cm.GedmLocalId,
				IndmVolumeUnitId = cm.QuantityUnitId,
				VolumeUnit = cm.QuantityUnit.GedmLocalId
			};
		}

		/// <summary>
		/// Checks run in this order: a null material throws, a dismantled one fails, a null or zero
		/// volume succeeds with no value, and a missing IndmMaterial fails. After that, the total
		/// stock must be non-zero and at least the requested volume.
		/// </summary>
		public async Task<Result<List<MaterialAllocationSuccess>>> IsAvailableAsync(Material material, IMyTask myTask = null)
		{
			if (material == null)
			{
				throw new ArgumentNullException(nameof(material));
			}

			if (material.IsDismantled)
			{
				return Result.Fail("");
			}

			if (material.Volume == null || material.Volume == 0M)
			{
				return Result.Ok();
			}

			if (material.IndmMaterial == null)
			{
				return Result.Fail("");
			}

			var result = await _GetAvailableVolume(material.IndmMaterial?.Id, myTask);

			// An unknown Id yields a null value, which counts as 0 here and fails.
			if (result.IsFailed || result.Value.GetValueOrDefault() == 0M)
			{
				return Result.Fail("");
			}

			// For example, requesting 25 Screws against 30 in stock succeeds, and requesting 35
			// fails. Either way, the per-location successes are attached below.
			Result<List<MaterialAllocationSuccess>> materialsResult = result.Value >= material.Volume ? Result.Ok() : Result.Fail("");
			var materialAllocationSuccesses = new List<MaterialAllocationSuccess>();

			foreach (var success in result.Successes)
			{
				if (success is MaterialAllocationSuccess maSuccess)
				{
					materialAllocationSuccesses.Add(maSuccess);
				}
			}

			materialsResult.WithValue(materialAllocationSuccesses);

			return materialsResult;
		}

		/// <summary>
		/// Filters stock lines by Id. The warehouse detail filter applies only when a warehouse is
		/// also given, while the batch filter applies on its own. For example, Oil filter in WH001
		/// gives three serials, and adding batch OF001 leaves OF001.11001 and OF001.11002.
		/// </summary>
		public async Task<List<string>> GetSerialNumbers(string configurationMaterialId, IMyTask myTask, string warehouse = null, string warehouseDetail = null, string batchNumber = null)
		{
			var cms = _configurationRecords.Where(x => x.Id == configurationMaterialId).ToList();

			if (!warehouse.IsNullOrWhiteSpace())
			{
				cms = cms.Where(x => x.Warehouse == warehouse).ToList();

				if (!warehouseDetail.IsNullOrWhiteSpace())
				{
					cms = cms.Where(x => x.WarehouseDetail == warehouseDetail).ToList();
				}
			}

			if (!batchNumber.IsNullOrWhiteSpace())
			{
				cms = cms.Where(x => x.BatchNumber == batchNumber).ToList();
			}

			// Drops lines whose serial number is null or whitespace, such as Screw or Oil lines.
			return cms.Select(x => x.SerialNumber).ToList().Where(x => !x.IsNullOrWhiteSpace()).ToList();
		}

		/// <summary>
		/// Takes a signed quantity from the stock lines of one Id, starting with the line holding
		/// the least. A negative quantity adds to that first line instead. A null quantity changes
		/// nothing.
		/// </summary>
		private async Task _UpdateStockAmount(string indmMaterialId, decimal? actualIndmVolume)
		{
			if (actualIndmVolume is null)
			{
				return;
			}

			var sameMonths = _configurationRecords.Where(x => x.Id == indmMaterialId).OrderBy(x => x.AvailableVolume).ToList();
			var actualIndmVolumeTemp = actualIndmVolume.Value;
			var sameMonth = sameMonths.FirstOrDefault();
			if (sameMonths.Any())
			{
				sameMonths.RemoveAt(0);
			}
			while (actualIndmVolumeTemp != 0 && sameMonth != null)
			{
				if (sameMonth.AvailableVolume > actualIndmVolumeTemp)
				{
					sameMonth.AvailableVolume = sameMonth.AvailableVolume - actualIndmVolumeTemp;
					actualIndmVolumeTemp = 0;
				}
				else
				{
					if (sameMonths.Any())
					{
						actualIndmVolumeTemp -= sameMonth.AvailableVolume.GetValueOrDefault();
						_configurationRecords.Remove(sameMonth);
						sameMonth = sameMonths.FirstOrDefault();
						sameMonths.RemoveAt(0);
					}
					else
					{
						// On the last remaining line, a request larger than its stock sets it to
						// 0, and the remainder is dropped.
						sameMonth.AvailableVolume = 0;
						actualIndmVolumeTemp = 0;
					}
				}
			}
		}

		/// <summary>
		/// Handles serial-tracked stock, where each line holds 0 or 1. It does nothing when neither
		/// the volume nor the serial number changed since the snapshot, and volumes other than 0
		/// and 1 leave stock untouched.
		/// </summary>
		private async Task _UpdateStockAmount(Material material)
		{
			decimal wt = 1;
			if (material.Volume == material.OriginalVolume && material.SerialNumber == material.OriginalSerialNumber)
			{
				return;
			}

			var sameMonths = _configurationRecords.Where(x => x.Id == material.IndmMaterialId).OrderBy(x => x.AvailableVolume).ToList();

			if (material.IsInstalled || material.IsReplaced)
			{
				// 0 to 1: the line with the chosen serial is marked taken.
				if (material.Volume == wt && material.OriginalVolume.GetValueOrDefault() == 0)
				{
					var sameConfigurationMaterial = sameMonths.FirstOrDefault(x => x.SerialNumber == material.SerialNumber);
					if (sameConfigurationMaterial != null)
					{
						sameConfigurationMaterial.AvailableVolume = 0;
					}
				}
				// 1 to 0: the line with the serial is made available again.
				if (material.Volume.GetValueOrDefault() == 0 && material.OriginalVolume == wt)
				{
					var sameConfigurationMaterial = sameMonths.FirstOrDefault(x => x.SerialNumber == material.SerialNumber);
					if (sameConfigurationMaterial != null)
					{
						sameConfigurationMaterial.AvailableVolume = wt;
					}
				}
				// Serial swap with volume 1 on both sides: the new serial's line goes to 0 and the
				// old serial's line back to 1. For example, switching from OF001.11001 to
				// OF001.11002 frees the first and takes the second.
				if(material.Volume == wt && material.OriginalVolume == wt && material.SerialNumber != material.OriginalSerialNumber)
				{
					var sameConfigurationMaterial = sameMonths.FirstOrDefault(x => x.SerialNumber == material.SerialNumber);
					var otherConfigurationMaterial = sameMonths.FirstOrDefault(x => x.SerialNumber == material.OriginalSerialNumber);
					if (sameConfigurationMaterial != null)
					{
						sameConfigurationMaterial.AvailableVolume = 0;
					}
					if (otherConfigurationMaterial != null)
					{
						otherConfigurationMaterial.AvailableVolume = wt;
					}
				}
			}
		}

		/// <summary>
		/// The value is the total AvailableVolume for the Id, with one MaterialAllocationSuccess
		/// per warehouse, detail and batch group. For example, Oil filter totals 4 across three
		/// groups, and WH001/001/OF001 carries the serials "OF001.11001||OF001.11002" with volume
		/// 2.
		/// </summary>
		private async Task<Result<decimal?>> _GetAvailableVolume(string materialId, IMyTask myTask = null)
		{
			var sameMaterials = _configurationRecords.Where(x => x.Id == materialId).ToList();

			if (sameMaterials.Any())
			{
				var result = Result.Ok(sameMaterials.Select(x => x.AvailableVolume).Sum());

				foreach (var sameMaterialGroupByWarehouse in sameMaterials.GroupBy(x => x.Warehouse).ToList())
				{
					foreach (var sameMaterialGroupByWarehouseDetail in sameMaterialGroupByWarehouse.GroupBy(x => x.WarehouseDetail))
					{
						foreach (var sameMaterialGroupByBatch in sameMaterialGroupByWarehouseDetail.GroupBy(x => x.BatchNumber))
						{
							string serialNumber = string.Join("||", sameMaterialGroupByBatch.Select(x => x.SerialNumber).ToList());
							decimal? availableVolume = sameMaterialGroupByBatch.Select(x => x.AvailableVolume).Sum();
							// The unit comes from the group's first line, or "" when that line has
							// no QuantityUnit.
							string quantityUnit = sameMaterialGroupByBatch.Select(x => x.QuantityUnit).FirstOrDefault()?.GedmLocalId ?? "";
							result.WithSuccess(new MaterialAllocationSuccess(sameMaterialGroupByWarehouse.Key, sameMaterialGroupByWarehouseDetail.Key, availableVolume, quantityUnit, sameMaterialGroupByBatch.Key, serialNumber));

						}
					}

				}

				return result;
			}

			// No stock line with this Id gives a successful result with a null value, not a
			// failure.
			return Result.Ok<decimal?>(null);
		}

		/// <summary>
		/// Returns at most one material, built from the first stock line whose GedmLocalId equals
		/// the code, or an empty list when none matches.
		/// </summary>
		public async Task<List<Material>> GetMaterialsAsync(string code, MaterialEntityType entityType, bool isBillable = true)
		{
			var result = new List<Material>();
			var cm = _configurationRecords.FirstOrDefault(x => x.GedmLocalId == code);

			if (cm == null)
			{
				return result;
			}

			var material = new Material
			{
				Name = cm.Name,
				IsBillable = isBillable,
				Attachments = new List<IAttachment>(),
				Status = MaterialStatus.Confirmed,
				IndmMaterialId = cm.Id,
				IndmVolumeUnitId = cm.QuantityUnitId,
				VolumeUnit = cm.QuantityUnit?.GedmLocalId,
				EntityType = entityType.ToString()
			};

			// Assigns the stock line object itself, so IndmMaterial.AvailableVolume shows that one
			// line, not the total for the Id.
			material.IndmMaterial = cm;
			result.Add(material);

			return result;
		}

		/// <summary>
		/// Confirms each item in turn, so each one is swapped in _records for a new instance as in
		/// ConfirmMaterialAsync.
		/// </summary>
		public async Task ConfirmMaterialsAsync(IList<Material> items, IMyTask myTaskItem)
		{
			foreach (Material item in items)
			{
				await ConfirmMaterialAsync(item, myTaskItem);
			}
		}

		/// <summary>
		/// Adding, deleting and confirming materials in bulk all require a non-null, editable task.
		/// </summary>
		public bool CanAddMaterial(IMyTask myTask)
		{
			return myTask != null && myTask.IsEditable;
		}

		public bool CanDeleteMaterial(IMyTask myTask, Material material)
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
		/// Also requires the material to be not yet confirmed and editable, a flag set from the
		/// task by GetMaterialsAsync.
		/// </summary>
		public bool CanConfirmMaterial(IMyTask myTask, Material material)
		{
			return material.Status != MaterialStatus.Confirmed && material.IsEditable && CanConfirmMaterials(myTask);
		}

		/// <summary>
		/// Searches all stock lines, not only those of the material's Id. Warehouse, detail and
		/// batch each narrow the search only when set on the material.
		/// </summary>
		public async Task<bool> CheckSerialNumber(Material material)
		{
			// Each filter below builds a new list, so reassigning cms never changes
			// _configurationRecords.
			var cms = _configurationRecords;
			if (material.Warehouse != null)
			{
				cms = cms.Where(x => x.Warehouse == material.Warehouse).ToList();
			}
			if (material.WarehouseDetail != null)
			{
				cms = cms.Where(x => x.WarehouseDetail == material.WarehouseDetail).ToList();
			}
			if (material.BatchNumber != null)
			{
				cms = cms.Where(x => x.BatchNumber == material.BatchNumber).ToList();
			}
			var serialNumbers = cms.Select(x => x.SerialNumber).ToList();
			return serialNumbers.Contains(material.SerialNumber);
		}

		/// <summary>
		/// Always reports billable, for any order item.
		/// </summary>
		public Task<bool> GetIsBillableFlagFromOrderItem(string orderItemId, bool isService)
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// Completes at once without changing any data.
		/// </summary>
		public Task Sync(bool force = false)
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// Treats two configuration materials as equal when their GedmLocalId values match; hashing
		/// uses the same field, and a null GedmLocalId throws in GetHashCode.
		/// </summary>
		private class MockConfigurationMaterialEqualityComparer : IEqualityComparer<ConfigurationMaterial>
		{
			public bool Equals(ConfigurationMaterial x, ConfigurationMaterial y)
			{
				return x.GedmLocalId == y.GedmLocalId;
			}

			public int GetHashCode(ConfigurationMaterial obj)
			{
				return obj.GedmLocalId.GetHashCode();
			}
		}
	}
}

/*
 * Holds one material line as a bindable entity, with every setter going through SetProperty so
 * bound views are told of changes. A few setters add rules that link the status flags: setting
 * IsInstalled to true clears IsScrapped, and changes to IsDismantled or IsReplaced also raise
 * CanBeScrapped, which has no field and is computed from them. IsNotBillable has no field and
 * mirrors IsBillable. Equals and GetHashCode work over the same subset of properties, so two
 * materials equal under Equals give the same hash code.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Material : BaseEntity, IEquatable<Material>
    {
        #region Properties

        private string _name;
        private string _resourceAllocationId;
        private string _note;
        private bool _isBillable;
        private List<IAttachment> _attachments;
        /// <summary>
        /// IndmMaterial holds an object while IndmMaterialId holds an id as a separate string;
        /// setting one does not update the other.
        /// </summary>
        private ConfigurationMaterial _indmMaterial;
        /// <summary>
        /// Volume and OriginalVolume are nullable, so an unknown quantity is held as null, distinct
        /// from zero.
        /// </summary>
        private decimal? _volume;
        private MaterialStatus _status;
        private string _volumeUnit;
        private string _indmMaterialId;
        private string _indmVolumeUnitId;
        private string _entityType;
        private bool _isInstalled;
        private bool _isDismantled;
        private bool _isReplaced;
        private bool _isScrapped;
        private string _serialNumber;
        private string _originalSerialNumber;
        private string _exchangeSerialNumber;
        private decimal? _originalVolume;
        private string _warehouse;
        private string _warehouseDetail;
        private string _originalWarehouse;
        private string _originalWarehouseDetail;
        private string _batchNumber;
        private bool _isNoStock;
        private string _externalReferenceId;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public string ResourceAllocationId
        {
            get => _resourceAllocationId;
            set => SetProperty(ref _resourceAllocationId, value);
        }
        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }
        public bool IsBillable
        {
            get => _isBillable;
            set => SetProperty(ref _isBillable, value);
        }

        public List<IAttachment> Attachments
        {
            get => _attachments;
            set => SetProperty(ref _attachments, value);
        }

        public ConfigurationMaterial IndmMaterial
        {
            get => _indmMaterial;
            set => SetProperty(ref _indmMaterial, value);
        }

        public decimal? Volume
        {
            get => _volume;
            set => SetProperty(ref _volume, value);
        }

        public MaterialStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public string VolumeUnit
        {
            get => _volumeUnit;
            set => SetProperty(ref _volumeUnit, value);
        }

        public string IndmMaterialId
        {
            get => _indmMaterialId;
            set => SetProperty(ref _indmMaterialId, value);
        }

        public string IndmVolumeUnitId
        {
            get => _indmVolumeUnitId;
            set => SetProperty(ref _indmVolumeUnitId, value);
        }

        public string EntityType
        {
            get => _entityType;
            set => SetProperty(ref _entityType, value);
        }

        public bool IsInstalled
        {
            get => _isInstalled;
            set
            {
                // IsScrapped is cleared only when SetProperty reports true and the new value is
                // true; assigning false never touches IsScrapped.
                if (SetProperty(ref _isInstalled, value))
                    if(value) IsScrapped = false;
            }
        }

        public bool IsDismantled
        {
            get => _isDismantled;
            // The callback given to SetProperty raises CanBeScrapped, because that property has no
            // field and reads this flag; without it a view bound to CanBeScrapped would keep its
            // old value.
            set => SetProperty(ref _isDismantled, value, () =>
            {
                RaisePropertyChanged(nameof(CanBeScrapped));
            });
        }

        public bool IsReplaced
        {
            get => _isReplaced;
            // Same as IsDismantled: CanBeScrapped reads this flag, so its change is raised here
            // too.
            set => SetProperty(ref _isReplaced, value, () =>
            {
                RaisePropertyChanged(nameof(CanBeScrapped));
            });
        }

        public bool IsScrapped
        {
            get => _isScrapped;
            // Plain setter that does not check CanBeScrapped; within this class only the
            // IsInstalled setter changes this flag besides direct assignment.
            set => SetProperty(ref _isScrapped, value);
        }

        /// <summary>
        /// Computed on each read, e.g. IsDismantled false and IsReplaced true gives true; both
        /// false gives false.
        /// </summary>
        public bool CanBeScrapped => IsDismantled || IsReplaced;

        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }

        public string OriginalSerialNumber
        {
            get => _originalSerialNumber;
            set => SetProperty(ref _originalSerialNumber, value);
        }

        public string ExchangeSerialNumber
        {
            get => _exchangeSerialNumber;
            set => SetProperty(ref _exchangeSerialNumber, value);
        }

        public decimal? OriginalVolume
        {
            get => _originalVolume;
            set => SetProperty(ref _originalVolume, value);
        }

        public string Warehouse
        {
            get => _warehouse;
            set => SetProperty(ref _warehouse, value);
        }

        public string WarehouseDetail
        {
            get => _warehouseDetail;
            set => SetProperty(ref _warehouseDetail, value);
        }

        public string OriginalWarehouse
        {
            get => _originalWarehouse;
            set => SetProperty(ref _originalWarehouse, value);
        }

        public string OriginalWarehouseDetail
        {
            get => _originalWarehouseDetail;
            set => SetProperty(ref _originalWarehouseDetail, value);
        }
        public string BatchNumber
        {
            get => _batchNumber;
            set => SetProperty(ref _batchNumber, value);
        }

        public bool IsNoStock
        {
            get => _isNoStock;
            set => SetProperty(ref _isNoStock, value);
        }

        public string ExternalReferenceId
        {
            get => _externalReferenceId;
            set => SetProperty(ref _externalReferenceId, value);
        }

        /// <summary>
        /// Inverse of IsBillable kept in the same _isBillable field: setting IsNotBillable to true
        /// stores IsBillable false, and the change goes through the IsBillable setter.
        /// </summary>
        public bool IsNotBillable
        {
            get => !IsBillable;
            set => IsBillable = !value;
        }

        #endregion

        #region IEquatable<Material>

        /// <summary>
        /// Compares property by property and returns false at the first difference. Strings use
        /// ordinal value equality, and the nullable decimals use lifted comparison, where two nulls
        /// are equal and null differs from any number. Note, Attachments, IndmMaterial,
        /// OriginalWarehouse, OriginalWarehouseDetail, BatchNumber and IsNoStock are not compared,
        /// so two materials that differ only in those count as equal.
        /// </summary>
        public bool Equals(Material other)
        {
            if (other is null)
            {
                return false;
            }

            // Id comes from BaseEntity and is compared with its own type's != operator.
            if (Id != other.Id)
            {
                return false;
            }

            if (Name != other.Name)
            {
                return false;
            }

            if (ResourceAllocationId != other.ResourceAllocationId)
            {
                return false;
            }

            if (IsBillable != other.IsBillable)
            {
                return false;
            }

            if (Volume != other.Volume)
            {
                return false;
            }

            if (Status != other.Status)
            {
                return false;
            }

            if (VolumeUnit != other.VolumeUnit)
            {
                return false;
            }

            if (IndmMaterialId != other.IndmMaterialId)
            {
                return false;
            }

            if (IndmVolumeUnitId != other.IndmVolumeUnitId)
            {
                return false;
            }

            if (EntityType != other.EntityType)
            {
                return false;
            }

            if (IsInstalled != other.IsInstalled)
            {
                return false;
            }

            if (IsDismantled != other.IsDismantled)
            {
                return false;
            }

            if (IsReplaced != other.IsReplaced)
            {
                return false;
            }

            if (IsScrapped != other.IsScrapped)
            {
                return false;
            }

            if (SerialNumber != other.SerialNumber)
            {
                return false;
            }

            if (OriginalSerialNumber != other.OriginalSerialNumber)
            {
                return false;
            }

            if (ExchangeSerialNumber != other.ExchangeSerialNumber)
            {
                return false;
            }

            if (OriginalVolume != other.OriginalVolume)
            {
                return false;
            }

            if (Warehouse != other.Warehouse)
            {
                return false;
            }

            if (WarehouseDetail != other.WarehouseDetail)
            {
                return false;
            }

            if (ExternalReferenceId != other.ExternalReferenceId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null argument, or any object that is not a Material, becomes null through the as cast
        /// and so is never equal.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as Material);

        /// <summary>
        /// Starts at 17 and folds each property in as hash*7 + part, over the same properties and
        /// in the same order that Equals compares, so equal materials hash alike. Null references
        /// and null decimals are skipped rather than mixed in as a constant, while the bool and
        /// enum parts are always added. Overflow wraps in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 17;

            if (!(Id is null))
            {
                hashCode = hashCode * 7 + Id.GetHashCode();
            }

            if (!(Name is null))
            {
                hashCode = hashCode * 7 + Name.GetHashCode();
            }

            if (!(ResourceAllocationId is null))
            {
                hashCode = hashCode * 7 + ResourceAllocationId.GetHashCode();
            }

            // With Id, Name and ResourceAllocationId all null the hash is still 17 here; a bool
            // hashes to 1 for true and 0 for false, so IsBillable true gives 17*7+1 = 120.
            hashCode = hashCode * 7 + IsBillable.GetHashCode();

            if (!(Volume is null))
            {
                hashCode = hashCode * 7 + Volume.GetHashCode();
            }

            hashCode = hashCode * 7 + Status.GetHashCode();

            if (!(VolumeUnit is null))
            {
                hashCode = hashCode * 7 + VolumeUnit.GetHashCode();
            }

            if (!(IndmMaterialId is null))
            {
                hashCode = hashCode * 7 + IndmMaterialId.GetHashCode();
            }

            if (!(IndmVolumeUnitId is null))
            {
                hashCode = hashCode * 7 + IndmVolumeUnitId.GetHashCode();
            }

            if (!(EntityType is null))
            {
                hashCode = hashCode * 7 + EntityType.GetHashCode();
            }

            hashCode = hashCode * 7 + IsInstalled.GetHashCode();

            hashCode = hashCode * 7 + IsDismantled.GetHashCode();

            hashCode = hashCode * 7 + IsReplaced.GetHashCode();

            hashCode = hashCode * 7 + IsScrapped.GetHashCode();

            if (!(SerialNumber is null))
            {
                hashCode = hashCode * 7 + SerialNumber.GetHashCode();
            }

            if (!(OriginalSerialNumber is null))
            {
                hashCode = hashCode * 7 + OriginalSerialNumber.GetHashCode();
            }

            if (!(ExchangeSerialNumber is null))
            {
                hashCode = hashCode * 7 + ExchangeSerialNumber.GetHashCode();
            }

            if (!(OriginalVolume is null))
            {
                hashCode = hashCode * 7 + OriginalVolume.GetHashCode();
            }

            if (!(Warehouse is null))
            {
                hashCode = hashCode * 7 + Warehouse.GetHashCode();
            }

            if (!(WarehouseDetail is null))
            {
                hashCode = hashCode * 7 + WarehouseDetail.GetHashCode();
            }

            if (!(ExternalReferenceId is null))
            {
                hashCode = hashCode * 7 + ExternalReferenceId.GetHashCode();
            }

            return hashCode;
        }

        #endregion
    }
}

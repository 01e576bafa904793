/*
 * Bindable service request line holding name, reference, note, a decimal volume with its unit,
 * material and unit ids and the owning request id. Equality compares Id plus every one of these
 * properties and accepts any IServiceRequestItem, and GetHashCode combines the same set, so equal
 * items hash alike.
 */
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Models.ServiceRequest
{
	public class ServiceRequestItem : BaseEntity, IServiceRequestItem
	{
		private string _name;
		private string _reference;
		private string _note;
		private decimal? _volume;
		private string _volumeUnit;
		private string _indmVolumeUnitId;
		private string _indmMaterialId;
		private string _serviceRequestId;

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				SetProperty(ref _name, value);
			}
		}

		public string Reference
		{
			get
			{
				return _reference;
			}
			set
			{
				SetProperty(ref _reference, value);
			}
		}

		public string Note
		{
			get
			{
				return _note;
			}
			set
			{
				SetProperty(ref _note, value);
			}
		}

		public decimal? Volume
		{
			get
			{
				return _volume;
			}
			set
			{
				SetProperty(ref _volume, value);
			}
		}

		public string VolumeUnit
		{
			get
			{
				return _volumeUnit;
			}
			set
			{
				SetProperty(ref _volumeUnit, value);
			}
		}

		public string IndmVolumeUnitId
		{
			get
			{
				return _indmVolumeUnitId;
			}
			set
			{
				SetProperty(ref _indmVolumeUnitId, value);
			}
		}

		public string IndmMaterialId
		{
			get
			{
				return _indmMaterialId;
			}
			set
			{
				SetProperty(ref _indmMaterialId, value);
			}
		}

		public string ServiceRequestId
		{
			get
			{
				return _serviceRequestId;
			}
			set
			{
				SetProperty(ref _serviceRequestId, value);
			}
		}

		#region Equals and GetHashCode Implementation
		/// <summary>
		/// Checks each property in turn and stops at the first mismatch; a null argument gives
		/// false, and a null string differs from an empty one.
		/// </summary>
		public bool Equals(IServiceRequestItem other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.Id != other.Id)
			{
				return false;
			}
			if (this.Name != other.Name)
			{
				return false;
			}
			if (this.Reference != other.Reference)
			{
				return false;
			}
			if (this.Note != other.Note)
			{
				return false;
			}
			// Nullable decimal comparison treats two nulls as equal and ignores trailing zeros, so
			// 1.0 and 1.00 count as the same volume.
			if (this.Volume != other.Volume)
			{
				return false;
			}
			if (this.VolumeUnit != other.VolumeUnit)
			{
				return false;
			}
			if (this.IndmVolumeUnitId != other.IndmVolumeUnitId)
			{
				return false;
			}
			if (this.IndmMaterialId != other.IndmMaterialId)
			{
				return false;
			}
			if (this.ServiceRequestId != other.ServiceRequestId)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Any object that is not an IServiceRequestItem turns into null here and compares unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as IServiceRequestItem);
		}

		/// <summary>
		/// Begins at 17 and applies hash * 7 + fieldHash for each non-null field in a fixed order;
		/// an item with every field null hashes to 17. The unchecked block lets the product wrap
		/// instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked // Let overflow occur without exceptions
			{
				int hash = 17;

				if (Id != null)
				{
					hash = hash * 7 + Id.GetHashCode();
				}
				if (Name != null)
				{
					hash = hash * 7 + Name.GetHashCode();
				}
				if (Reference != null)
				{
					hash = hash * 7 + Reference.GetHashCode();
				}
				if (Note != null)
				{
					hash = hash * 7 + Note.GetHashCode();
				}
				if (Volume != null)
				{
					hash = hash * 7 + Volume.GetHashCode();
				}
				if (VolumeUnit != null)
				{
					hash = hash * 7 + VolumeUnit.GetHashCode();
				}
				if (IndmVolumeUnitId != null)
				{
					hash = hash * 7 + IndmVolumeUnitId.GetHashCode();
				}
				if (IndmMaterialId != null)
				{
					hash = hash * 7 + IndmMaterialId.GetHashCode();
				}
				if (ServiceRequestId != null)
				{
					hash = hash * 7 + ServiceRequestId.GetHashCode();
				}

				return hash;
			}
		}

		#endregion
	}
}

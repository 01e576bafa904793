/*
 * Bindable service request model with ids, names, note, status and created and sent times, each
 * set through SetProperty. Setting Status decides IsEditable. Equality is value-based over a fixed
 * subset of fields and accepts any IServiceRequest, and GetHashCode mixes exactly that subset, so
 * requests that are equal also hash equal.
 */
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using Newtonsoft.Json;
using System;

namespace ALTEVO.CALLAREL.Client.Models.ServiceRequest
{
	public class ServiceRequest : BaseEntity, IServiceRequest
	{
		private string _globalId;
		private string _name;
		private string _note;
		private IndmServiceRequestStatus _status;
		private DateTimeOffset? _createdDate;
		private DateTimeOffset? _sentDate;
		private string _employeeId;
		private string _systemId;
		private string _contactId;
		private string _customerId;
		private string _orderId;
		private string _orderName;
		private string _orderReference;
		private string _customer;
		private string _contact;
		private string _system;

		public string GlobalId
		{
			get
			{
				return _globalId;
			}
			set
			{
				SetProperty(ref _globalId, value);
			}
		}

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

		public IndmServiceRequestStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				// Editability comes straight from the new value: the request is editable only
				// while its status is Created, and any other status makes it read-only.
				SetProperty(ref _status, value, () =>
				{
					IsEditable = (value == IndmServiceRequestStatus.Created);
				});
			}
		}

		public DateTimeOffset? CreatedDate
		{
			get
			{
				return _createdDate;
			}
			set
			{
				SetProperty(ref _createdDate, value);
			}
		}

		public DateTimeOffset? SentDate
		{
			get
			{
				return _sentDate;
			}
			set
			{
				SetProperty(ref _sentDate, value);
			}
		}

		public string EmployeeId
		{
			get
			{
				return _employeeId;
			}
			set
			{
				SetProperty(ref _employeeId, value);
			}
		}

		public string SystemId
		{
			get
			{
				return _systemId;
			}
			set
			{
				SetProperty(ref _systemId, value);
			}
		}

		public string ContactId
		{
			get
			{
				return _contactId;
			}
			set
			{
				SetProperty(ref _contactId, value);
			}
		}

		public string CustomerId
		{
			get
			{
				return _customerId;
			}
			set
			{
				SetProperty(ref _customerId, value);
			}
		}

		public string OrderId
		{
			get
			{
				return _orderId;
			}
			set
			{
				SetProperty(ref _orderId, value);
			}
		}

		public string OrderName
		{
			get
			{
				return _orderName;
			}
			set
			{
				SetProperty(ref _orderName, value);
			}
		}

		public string OrderReference
		{
			get
			{
				return _orderReference;
			}
			set
			{
				SetProperty(ref _orderReference, value);
			}
		}

		/// <summary>
		/// Backed by _customer; ContactName and SystemName below likewise use _contact and _system.
		/// None of these three names, nor GlobalId, EmployeeId or OrderName, take part in equality.
		/// </summary>
		public string CustomerName
		{
			get
			{
				return _customer;
			}
			set
			{
				SetProperty(ref _customer, value);
			}
		}
		public string ContactName
		{
			get
			{
				return _contact;
			}
			set
			{
				SetProperty(ref _contact, value);
			}
		}
		public string SystemName
		{
			get
			{
				return _system;
			}
			set
			{
				SetProperty(ref _system, value);
			}
		}

		#region Equals and GetHashCode Implementation
		/// <summary>
		/// Compares Id, Name, OrderReference, Note, both dates, Status and the system, contact,
		/// customer and order ids, returning false at the first difference. Strings compare by
		/// value, so null and empty differ.
		/// </summary>
		public bool Equals(IServiceRequest other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.Id != other.Id) return false;
			if (this.Name != other.Name) return false;
			if (this.OrderReference != other.OrderReference) return false;
			if (this.Note != other.Note) return false;
			// Nullable DateTimeOffset equality treats two nulls as equal and compares instants, so
			// 10:00 +00:00 and 12:00 +02:00 match.
			if (this.CreatedDate != other.CreatedDate) return false;
			if (this.SentDate != other.SentDate) return false;
			if (this.Status != other.Status) return false;
			if (this.SystemId != other.SystemId) return false;
			if (this.ContactId != other.ContactId) return false;
			if (this.CustomerId != other.CustomerId) return false;
			if (this.OrderId != other.OrderId) return false;


			return true;
		}

		/// <summary>
		/// A non-request or null argument becomes null through the cast and so yields false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as IServiceRequest);
		}

		/// <summary>
		/// Starts at 17 and folds each field in as hash * 7 + fieldHash, skipping null fields; with
		/// every nullable field null the result is 119 plus the status hash. Overflow wraps
		/// silently inside unchecked.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked // Let overflow occur without exceptions
			{
				int hash = 17;

				if (this.Id != null) hash = hash * 7 + this.Id.GetHashCode();
				if (this.Name != null) hash = hash * 7 + this.Name.GetHashCode();
				if (this.OrderReference != null) hash = hash * 7 + this.OrderReference.GetHashCode();
				if (this.Note != null) hash = hash * 7 + this.Note.GetHashCode();
				hash = hash * 7 + this.Status.GetHashCode();
				if (this.CreatedDate != null) hash = hash * 7 + this.CreatedDate.GetHashCode();
				if (this.SentDate != null) hash = hash * 7 + this.SentDate.GetHashCode();
				if (this.SystemId != null) hash = hash * 7 + this.SystemId.GetHashCode();
				if (this.ContactId != null) hash = hash * 7 + this.ContactId.GetHashCode();
				if (this.CustomerId != null) hash = hash * 7 + this.CustomerId.GetHashCode();
				if (this.OrderId != null) hash = hash * 7 + this.OrderId.GetHashCode();

				return hash;
			}
		}

		#endregion
	}
}

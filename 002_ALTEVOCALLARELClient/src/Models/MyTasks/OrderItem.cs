/*
 * Bindable order item model carrying reference, name, priority, note, operation type, order link,
 * serial number, user position and billing type. Each setter calls SetProperty, so bound views are
 * notified of changes. The class adds no logic of its own beyond what BaseEntity supplies.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Models.MyTasks
{
	public class OrderItem : BaseEntity, IOrderItem
	{
		private string _reference;
		private string _name;
		private IndmPriority _priority;
		private string _note;
		private string _operationTypeId;
		private IOperationType _operationType;
		private string _orderId;
		private string _orderReference;
		private string _specificSerialNo;
		private string _userPositionName;
		private string _billingType;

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

		public IndmPriority Priority
		{
			get
			{
				return _priority;
			}
			set
			{
				SetProperty(ref _priority, value);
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

		/// <summary>
		/// The id and the OperationType object below are separate fields; setting one does not
		/// update the other, so callers that change the type must set both.
		/// </summary>
		public string OperationTypeId
		{
			get
			{
				return _operationTypeId;
			}
			set
			{
				SetProperty(ref _operationTypeId, value);
			}
		}

		/// <summary>
		/// Holds the resolved operation type object, which may be null when only OperationTypeId is
		/// known.
		/// </summary>
		public IOperationType OperationType
		{
			get
			{
				return _operationType;
			}
			set
			{
				SetProperty(ref _operationType, value);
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

		public string SpecificSerialNo
		{
			get
			{
				return _specificSerialNo;
			}
			set
			{
				SetProperty(ref _specificSerialNo, value);
			}
		}

		public string UserPositionName
		{
			get
			{
				return _userPositionName;
			}
			set
			{
				SetProperty(ref _userPositionName, value);
			}
		}

		public string BillingType
		{
			get
			{
				return _billingType;
			}
			set
			{
				SetProperty(ref _billingType, value);
			}
		}
	}
}

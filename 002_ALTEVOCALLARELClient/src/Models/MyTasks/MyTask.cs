/*
 * Bindable task model that flattens task, order item, order, contact, system and employee data
 * into one object, with every setter routed through SetProperty for change notification. The
 * Status and UserTaskRole setters both recompute IsEditable, so editability follows the latest
 * combination of the two. Start and End are stored as given and handed back converted to the
 * device's local zone, and the JSON-ignored flags IsEndDateVisible and IsInconsistentData are
 * derived from those values and from OrderItemId on each read.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace ALTEVO.CALLAREL.Client.Models.MyTasks
{
	public class MyTask : BaseEntity, IMyTask
	{
		/// <summary>
		/// Ids such as _employeeId and _orderItemId sit beside the matching objects and name
		/// strings; no code in this class keeps an id and its object in step.
		/// </summary>
		private string _name;
		private int? _sequence;
		private string _reference;
		private string _referenceOrder;
		private string _employeeId;
		private string _managerId;
		private UserTaskRole _userTaskRole;
		private string _note;
		private string _internalNote;
		private string _addressPostCodeAndCity;
		private DateTimeOffset? _start;
		private DateTimeOffset? _end;
		private IndmPriority _priority;
		private IndmConfirmationStatus _status;
		private IOperationType _operationType;
		private IEmployee _employee;
		private IEmployee _manager;
		private string _orderItemId;
		private IOrderItem _orderItem;
		private string _orderItemName;
		private string _orderItemReference;
		private string _orderId;
		private string _orderName;
		private string _orderReference;
		private IServiceSystem _system;
		private string _contactId;
		private string _contactFullName;
		private string _contactStreet;
		private string _contactCity;
		private string _contactPostCode;
		private string _company;
		private bool _isRead;
		private bool _isFixed;
		private bool _isService;
		private bool _isUnplannedTask;
		private bool _isMyTask;
		private bool _hasAssistants;
		private ITimeZoneInfoExt _timeZone;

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

		public int? Sequence
		{
			get
			{
				return _sequence;
			}
			set
			{
				SetProperty(ref _sequence, value);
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
		public string ReferenceOrder
		{
			get
			{
				return _referenceOrder;
			}
			set
			{
				SetProperty(ref _referenceOrder, value);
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

		public string ManagerId
		{
			get
			{
				return _managerId;
			}
			set
			{
				SetProperty(ref _managerId, value);
			}
		}

		public UserTaskRole UserTaskRole
		{
			get
			{
				return _userTaskRole;
			}
			set
			{
				// The callback recomputes IsEditable and raises a change for IsUserRoleVisible,
				// because that property has no setter and would otherwise not refresh in bindings.
				SetProperty(ref _userTaskRole, value, () =>
				{
					_SetIsEditable();
					RaisePropertyChanged(nameof(IsUserRoleVisible));
				});
			}
		}

		/// <summary>
		/// True for any role except Normal, for example Assistant.
		/// </summary>
		public bool IsUserRoleVisible => UserTaskRole != UserTaskRole.Normal;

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

		public string InternalNote
		{
			get
			{
				return _internalNote;
			}
			set
			{
				SetProperty(ref _internalNote, value);
			}
		}

		public string AddressPostCodeAndCity
		{
			get
			{
				return _addressPostCodeAndCity;
			}
			set
			{
				SetProperty(ref _addressPostCodeAndCity, value);
			}
		}

		public DateTimeOffset? Start
		{
			get
			{
				// The stored offset is kept as set, but the getter converts to the device's local
				// zone, not to the TimeZone property; a value set as 10:00 +00:00 reads back as
				// 12:00 +02:00 on a device at UTC+2. It is the same instant.
				return _start?.ToLocalTime();
			}
			set
			{
				SetProperty(ref _start, value);
			}
		}

		public DateTimeOffset? End
		{
			get
			{
				return _end?.ToLocalTime();
			}
			set
			{
				SetProperty(ref _end, value);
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

		public IndmConfirmationStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				// A finished status makes the task read-only whatever the role; any other status
				// leaves the decision to the role check.
				SetProperty(ref _status, value, () =>
				{
					_SetIsEditable();
				});
			}
		}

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

		public IEmployee Employee
		{
			get
			{
				return _employee;
			}
			set
			{
				SetProperty(ref _employee, value);
			}
		}
		public IEmployee Manager
		{
			get
			{
				return _manager;
			}
			set
			{
				SetProperty(ref _manager, value);
			}
		}

		public string OrderItemId
		{
			get
			{
				return _orderItemId;
			}
			set
			{
				SetProperty(ref _orderItemId, value);
			}
		}

		public IOrderItem OrderItem
		{
			get
			{
				return _orderItem;
			}
			set
			{
				SetProperty(ref _orderItem, value);
			}
		}

		public string OrderItemName
		{
			get
			{
				return _orderItemName;
			}
			set
			{
				SetProperty(ref _orderItemName, value);
			}
		}

		public string OrderItemReference
		{
			get
			{
				return _orderItemReference;
			}
			set
			{
				SetProperty(ref _orderItemReference, value);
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

		public IServiceSystem System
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
		public string ContactFullName
		{
			get
			{
				return _contactFullName;
			}
			set
			{
				SetProperty(ref _contactFullName, value);
			}
		}
		public string ContactStreet
		{
			get
			{
				return _contactStreet;
			}
			set
			{
				SetProperty(ref _contactStreet, value);
			}
		}
		public string ContactCity
		{
			get
			{
				return _contactCity;
			}
			set
			{
				SetProperty(ref _contactCity, value);
			}
		}
		public string ContactPostCode
		{
			get
			{
				return _contactPostCode;
			}
			set
			{
				SetProperty(ref _contactPostCode, value);
			}
		}
		public string Company
		{
			get
			{
				return _company;
			}
			set
			{
				SetProperty(ref _company, value);
			}
		}

		public bool IsRead
		{
			get
			{
				return _isRead;
			}
			set
			{
				SetProperty(ref _isRead, value);
			}
		}

		public bool IsFixed
		{
			get
			{
				return _isFixed;
			}
			set
			{
				SetProperty(ref _isFixed, value);
			}
		}

		public bool IsService
		{
			get
			{
				return _isService;
			}
			set
			{
				SetProperty(ref _isService, value);
			}
		}

		public bool IsUnplannedTask
		{
			get
			{
				return _isUnplannedTask;
			}
			set
			{
				SetProperty(ref _isUnplannedTask, value);
			}
		}

		public bool IsMyTask
		{
			get
			{
				return _isMyTask;
			}
			set
			{
				SetProperty(ref _isMyTask, value);
			}
		}

		public bool HasAssistants
		{
			get
			{
				return _hasAssistants;
			}
			set
			{
				SetProperty(ref _hasAssistants, value);
			}
		}

		// Not saved by setter
		[JsonIgnore]
		public bool IsEndDateVisible
		{
			// Start and End are already local here, so days are compared in the device zone: 23:00
			// and 01:00 UTC on consecutive days become 01:00 and 03:00 of one day at UTC+2, and
			// the field stays hidden.
			get
			{
				// Show End field ONLY if End has value and End is different day from Start.
				return Start.HasValue && End.HasValue && Start.Value.Date != End.Value.Date;
			}
		}

		// Not saved by setter
		[JsonIgnore]
		public bool IsInconsistentData
		{
			// If OrderItemId is missing it indicates that it is not synced from the backend yet
			get { return OrderItemId == null || OrderItemId == string.Empty; }
		}

		/// <summary>
		/// Held only as data; none of the getters in this class read it.
		/// </summary>
		public ITimeZoneInfoExt TimeZone
		{
			get
			{
				return _timeZone;
			}
			set
			{
				SetProperty(ref _timeZone, value);
			}
		}

		/// <summary>
		/// Reads both current properties, so the result is the same whichever setter ran last.
		/// Finished status or Assistant role gives false; a Normal user on a finished task and an
		/// assistant on an open task are both read-only.
		/// </summary>
		private void _SetIsEditable()
		{
			if (Status == IndmConfirmationStatus.Finished || UserTaskRole == UserTaskRole.Assistant)
			{
				// Is assistant or finished - not editable
				IsEditable = false;
				return;
			}

			IsEditable = true;
		}
	}
}

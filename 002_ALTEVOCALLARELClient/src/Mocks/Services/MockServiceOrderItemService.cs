/*
 * Serves fixed, in-memory order items and operation types in place of a real backend. The
 * constructor seeds a per-instance list with one project item and one service item, both under
 * order "orderId1". Lookups by id or by order filter that list, and AddOrderItem appends to it.
 * Lookups by resource allocation id instead build fresh items from a fixed table. Operation types
 * come from a static list shared by all instances, and unknown ids or unparsable colors fall back
 * to a default color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockServiceOrderItemService : IServiceOrderItemService
    {
        /// <summary>
        /// Fallback color shared by the unknown-type result of GetOperationType and by every empty
        /// or failed input to GetOperationTypeColor.
        /// </summary>
        private static Color _defaultOperationTypeColor = Color.DarkSeaGreen;
        /// <summary>
        /// Resolved only when GetOperationType needs the localized unknown-type label; the
        /// constructor rejects a null wrapper.
        /// </summary>
        private readonly Lazy<ILocalizer> _localizer;
        /// <summary>
        /// Per-instance item store, seeded in the constructor and grown by AddOrderItem, so items
        /// added to one instance are not seen by another.
        /// </summary>
        private List<IOrderItem> _orderItems;

        /// <summary>
        /// Expression-bodied, so every read builds a new object: changing a returned item does not
        /// alter later reads, and two reads never give the same reference.
        /// </summary>
        public static ProjectOrderItem ProjectOrderItem => new ProjectOrderItem
                                                           {
                                                               Id = OrderItemId1,
                                                               Note = "Order item note",
                                                               Name = "Order item name",
                                                               Start = new DateTime(2018, 12, 31, 8, 30, 15),
                                                               End = new DateTime(2019, 1, 2, 11, 30, 00),
                                                               Priority = WELDAVIK.DataModel.Enums.Confirmation.IndmPriority.Medium,
                                                               OperationTypeId = otMaintenance.Id,
                                                               OperationType = otMaintenance,
                                                               OrderId = OrderId,
                                                               OrderReference = "PROJ.11578",
                                                               ProjectOrderId = OrderId,
                                                           };

        /// <summary>
        /// Also rebuilt on each read; it shares OrderId with ProjectOrderItem, and its
        /// OrderReference matches the Reference of the mock service order.
        /// </summary>
        public static IOrderItem ServiceOrderItem => new ServiceOrderItem
                                                     {
                                                         Id = OrderItemId2,
                                                         Note = "The machine has to be repaired",
                                                         Name = "Check and repair the engine",
                                                         Priority = WELDAVIK.DataModel.Enums.Confirmation.IndmPriority.Medium,
                                                         OperationTypeId = otMaintenance.Id,
                                                         OperationType = otMaintenance,
                                                         OrderId = OrderId,
                                                         OrderReference = "0001.654987",
                                                         ServiceOrderId = OrderId,
                                                     };

        public static IOperationType otService = new OperationType
                                                 {
                                                     Id = "ot1",
                                                     Name = "Service",
                                                     Color = Color.FromHex("#378883"),
                                                 };

        public static IOperationType otMaintenance = new OperationType
                                                     {
                                                         Id = "ot2",
                                                         Name = "Maintenance",
                                                         Color = Color.FromHex("#1E8CB3"),
                                                     };

        public static IOperationType otInstallation = new OperationType
                                                      {
                                                          Id = "ot3",
                                                          Name = "Installation",
                                                          Color = Color.FromHex("#91446C"),
                                                      };

        public static IOperationType otBreakDown = new OperationType
                                                   {
                                                       Id = "ot4",
                                                       Name = "BreakDown",
                                                       Color = Color.FromHex("#FF5733"),
                                                   };

        /// <summary>
        /// Static initializers run in textual order, so this list must stay below the four
        /// operation type fields; placed above them it would hold nulls.
        /// </summary>
        private static List<IOperationType> _operationTypes = new List<IOperationType>
                                                              {
                                                                  otBreakDown,
                                                                  otInstallation,
                                                                  otMaintenance,
                                                                  otService,
                                                              };

        public static string OrderItemId1 = "projectOrderItemId1";
        public static string OrderItemId2 = "serviceOrderItemId2";
        public static string OrderId = "orderId1";

        public MockServiceOrderItemService(Lazy<ILocalizer> localizer)
        {
            // Fails fast on a null wrapper so the fallback path in GetOperationType never
            // dereferences null.
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            // Each property read yields a new instance, so this list holds its own objects,
            // independent of the ones GetOrderItemAsync returns.
            _orderItems = new List<IOrderItem>
                          {
                              ProjectOrderItem,
                              ServiceOrderItem,
                          };
        }

        public Task<IOrderItem> GetOrderItemByIdAsync(string id)
        {
            // Completes synchronously; the result is null when no seeded or added item has the id,
            // and the first match wins if ids repeat.
            return Task.FromResult(_orderItems.FirstOrDefault(t => t.Id == id));
        }

        /// <summary>
        /// Uses a fixed table instead of _orderItems, so items added with AddOrderItem are never
        /// returned here: ra1, ra4 and ra5 give a new service item, ra2 and ra3 a new project item,
        /// and any other id, including null, gives null.
        /// </summary>
        public Task<IOrderItem> GetOrderItemAsync(string resourceAllocationId)
        {
            switch (resourceAllocationId)
            {
                case "ra1":
                    return Task.FromResult((IOrderItem) ServiceOrderItem);
                case "ra2":
                    return Task.FromResult((IOrderItem) ProjectOrderItem);
                case "ra3":
                    return Task.FromResult((IOrderItem) ProjectOrderItem);
                case "ra4":
                    return Task.FromResult((IOrderItem) ServiceOrderItem);
                case "ra5":
                    return Task.FromResult((IOrderItem) ServiceOrderItem);
                default:
                    return Task.FromResult((IOrderItem) null);
            }
        }

        public async Task<List<IOrderItem>> GetOrderItemsForOrderAsync(string orderId)
        {
            // With the seed data, "orderId1" returns both items and any other id returns an empty
            // list; the method has no await, so it completes synchronously.
            return _orderItems.Where(x => x.OrderId == orderId).ToList();
        }

        public Task<ICollection<IOperationType>> GetOperationTypes()
        {
            // Returns the static list object itself, so every instance and caller sees the same
            // four types in the order BreakDown, Installation, Maintenance, Service.
            return Task.FromResult<ICollection<IOperationType>>(_operationTypes);
        }

        public IOperationType GetOperationType(string id, ICollection<IOperationType> operationTypes)
        {
            // Searches the static list by id. If there is no match, for example with "ot9" or
            // null, it builds a new type with null Id and LocalId, the localized
            // Lbl_OperationTypeUnknown text and the default color.
            return _operationTypes?.FirstOrDefault(x => x.Id == id) ?? new OperationType
                                                                       {
                                                                           Id = null,
                                                                           Name = _localizer.Value.GetText("Lbl_OperationTypeUnknown"),
                                                                           Color = _defaultOperationTypeColor,
                                                                           LocalId = null,
                                                                       };
        }

        public void AddOrderItem(IOrderItem orderItem)
        {
            // Appends without checking for duplicates, so a repeated id leaves
            // GetOrderItemByIdAsync returning the item added first.
            _orderItems.Add(orderItem);
        }

        public Color GetOperationTypeColor(string operationTypeColorString)
        {
            // Input that the IsNullOrEmpty extension rejects skips parsing and returns the default
            // color.
            if (operationTypeColorString.IsNullOrEmpty())
            {
                return _defaultOperationTypeColor;
            }

            try
            {
                // The input is wrapped as the inside of an rgb expression, so "55,136,131" becomes
                // "rgb(55,136,131)" before the invariant-culture conversion.
                return (Color) new ColorTypeConverter
                               {
                               }.ConvertFromInvariantString("rgb(" + operationTypeColorString + ")");
            }
            catch (Exception)
            {
                // Any conversion failure returns the default color instead of an exception
                // reaching the caller.
                return _defaultOperationTypeColor;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Activity;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Activity
{
    /// <summary>
    /// Tätigkeiten
    /// </summary>
    [Employee("IsdmEmployee")]
    [Schema(Schemas.Activity)]
    [CreateUpdate]
    public class IsdmActivity : BaseOrder, IExportReference, INavigationRules
    {
        #region Initialization
        /// <summary>
        /// Init this instance.
        /// </summary>
        public IsdmActivity()
            : base()
        {
            // new DateTimeOffset() is DateTimeOffset.MinValue with a zero offset, so an activity
            // with no resubmission date carries that minimum value rather than null, because the
            // property is not nullable. The done date, by contrast, is nullable and stays null. A
            // new activity starts in the Created state, and priority keeps its zero value, Low.
            IndmResubmissionDate = new DateTimeOffset();
            IndmStatus = IndmActivityStatus.Created;
        }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// Navigation Property Documents
        /// </summary>
        /// <value>Documents</value>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the type of the indm activity priority.
        /// </summary>
        /// <value>The type of the indm activity priority.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityPriority IndmActivityPriority { get; set; }
        /// <summary>
        /// Gets or sets the type of the indm done date.
        /// </summary>
        /// <value>The type of the indm done date.</value>
        public DateTimeOffset? IndmDoneDate { get; set; }
        /// <summary>
        /// Parent Tätigkeit
        /// </summary>
        /// <value>The indm item.</value>
        public string IndmItemId { get; set; }
        /// <summary>
        /// Gets or sets the indm note.
        /// </summary>
        /// <value>The indm note.</value>
        public string IndmNote { get; set; }
        /// <summary>
        /// Bezogener Mitarbeiter
        /// </summary>
        /// <value>The indm resource allocation.</value>
        public string IndmResourceAllocationId { get; set; }
        /// <summary>
        /// Gets or sets the type of the indm resubmission date.
        /// </summary>
        /// <value>The type of the indm resubmission date.</value>
        public DateTimeOffset IndmResubmissionDate { get; set; }
        /// <summary>
        /// Gets or sets the indm service request.
        /// </summary>
        /// <value>The indm service request.</value>
        public string IndmServiceRequestId { get; set; }
        /// <summary>
        /// Gets or sets the type of the indm activity status.
        /// </summary>
        /// <value>The type of the indm activity status.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityStatus IndmStatus { get; set; }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// Navigation Property Category
        /// </summary>
        /// <value>Category</value>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        /// <summary>
        /// Navigation Property Customer
        /// </summary>
        /// <value>Customer</value>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        /// <summary>
        /// Navigation Property Processor
        /// </summary>
        /// <value>Processor</value>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        /// <summary>
        /// Navigation Property Employee
        /// </summary>
        /// <value>Employee</value>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        #endregion

        #region Reference Properties
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        /// <value>The customer.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCustomerId { get; set; }

        /// <summary>
        /// Gets or sets the processor.
        /// </summary>
        /// <value>The processor.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProcessorId { get; set; }

        /// <summary>
        /// Gets or sets the employee.
        /// </summary>
        /// <value>The employee.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }
        #endregion

        #region Nativgation Item Single

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <returns>ICollection&lt;NavigationRule&gt;.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // A new array is built on every call, so callers may change the result without
            // affecting later calls. Attachments are linked to this activity through their
            // IsdmActivityId property. The name is passed as a string, so renaming that property
            // means updating it here as well.
            NavigationRule[] navigationRule = new NavigationRule[] {
                new NavigationRule(typeof(IsdmActivityAttachment), "IsdmActivityId", true)
            };

            return navigationRule;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>ICollection&lt;NavigationRule&gt;.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The header is the parent of an activity and is found through the header's own
            // IsdmActivityId. The flag here is false, while the child rule passes true. The string
            // must stay in line with IsdmActivityHeader.IsdmActivityId.
            NavigationRule[] navigationRule = new NavigationRule[] {
                new NavigationRule(typeof(IsdmActivityHeader), "IsdmActivityId", false)
            };

            return navigationRule;
        }
        #endregion
    }
}

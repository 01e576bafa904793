using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_35.Enums.Activity;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Isdm
{
    /// <summary>
    /// Activity entity in the "Activity" schema; its attachments are children and an activity
    /// header is its parent, so navigation runs header, then activity, then attachments.
    /// </summary>
    [Schema("Activity")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmActivity : IndmActivity, IExportReference, INavigationRules
    {

        /// <summary>
        /// Starts as an empty list, so a new activity never holds a null attachment collection.
        /// </summary>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();
        /// <summary>
        /// The boolean passed as true marks attachments as child items linked through
        /// IsdmActivityId.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            // A fresh array on each call, so callers cannot change a shared rule set.
            return new NavigationRule[] {
				new NavigationRule(typeof(IsdmActivityAttachment), "IsdmActivityId" , true),
			};
        }

        /// <summary>
        /// The header is the parent, reached through the same IsdmActivityId key with the flag set
        /// to false.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
				new NavigationRule(typeof(IsdmActivityHeader), "IsdmActivityId" , false),
		    };
        }


        /// <summary>
        /// This is the category of an activity
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// This is the id of the customer (contact) of an activity
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCustomerId { get; set; }

        /// <summary>
        /// This is the employee who processes an activity
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProcessorId { get; set; }

        /// <summary>
        /// Raw employee id, left out of compare and export as the other id fields are.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }

        /// <summary>
        /// This is the category of an activity
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        /// <summary>
        /// This is the id of the customer (contact) of an activity
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        /// <summary>
        /// This is the employee who processes an activity
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        /// <summary>
        /// Navigation object for IsdmEmployeeId; the Employee attribute on the class names this
        /// property.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

    }
}

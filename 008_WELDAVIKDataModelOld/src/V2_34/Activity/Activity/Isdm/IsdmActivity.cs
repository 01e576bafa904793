/*
 * Concrete activity that links a category, a customer contact, a processor and an employee, each
 * by object and by string key, and holds a list of attachments. Its navigation rules point down to
 * IsdmActivityAttachment through IsdmActivityId and up to IsdmActivityHeader through the header's
 * IsdmActivityId.
 */
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmActivity : IndmActivity, IExportReference, INavigationRules
    {
        #region Foreign Keys
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCustomerId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmProcessorId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        #endregion

        public ICollection<NavigationRule> GetChildItems()
        {
            // Unlike IsdmVacationRequest, this type returns a child rule, naming the attachment's
            // IsdmActivityId as the key back to this activity.
            return new NavigationRule[] {
                    new NavigationRule(typeof(IsdmActivityAttachment), nameof(IsdmActivityAttachment.IsdmActivityId), true)
                };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
                    new NavigationRule(typeof(IsdmActivityHeader), nameof(IsdmActivityHeader.IsdmActivityId), false)
                };
        }

        #region Property One-to-One
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        /// <summary>
        /// IsdmProcessor and IsdmEmployee are both employee resources with separate keys, so they
        /// can name different people; the Employee attribute on the class names IsdmEmployee.
        /// </summary>
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }


        #endregion

        #region Properties One-to-Many
        /// <summary>
        /// Initialized to an empty List, so a new activity never starts with a null document
        /// collection.
        /// </summary>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();

        #endregion

    }
}

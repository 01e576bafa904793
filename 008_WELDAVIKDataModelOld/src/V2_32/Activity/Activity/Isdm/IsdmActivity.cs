/*
 * Concrete activity tied to a category, a customer contact and two employee resources (processor
 * and employee), each held as a navigation object and a string id. It owns a collection of
 * IsdmActivityAttachment documents. Its navigation rules place it in the middle of a three-level
 * chain, with IsdmActivityHeader above and attachments below, both keyed by IsdmActivityId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmActivity : IndmActivity, IExportReference, INavigationRules
    {
        /// <summary>
        /// Initialized to an empty list, so a new activity never starts with a null document
        /// collection; IsdmActivityAttachment names this property in its Relationship attribute.
        /// </summary>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();

        #region Relationships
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

        #region Navigation Properties
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        #endregion

        #region INavigationRules Impl.
        public ICollection<NavigationRule> GetChildItems()
        {
            // The child rule keys on the attachment's IsdmActivityId and passes true, matching the
            // true in the attachment's own parent rule.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmActivityAttachment), "IsdmActivityId", true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmActivityHeader), "IsdmActivityId", false)
            };
        }
        #endregion
    }
}

/*
 * Concrete activity placed in a three-level graph: IsdmActivityHeader above it and
 * IsdmActivityAttachment rows below it, both declared through NavigationRule methods. Each of its
 * references is held twice: as a string id marked CompareIgnore and ExportIgnore, and as an object
 * property marked DoNotRemove and DoNotInsert.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate()]
    [Employee("IsdmEmployee")]
    public class IsdmActivity : IndmActivity, IExportReference, INavigationRules
    {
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

        /// <summary>
        /// Returns a new one-element array on every call, naming the attachment type and its
        /// IsdmActivityId key. Arrays are fixed-size, so a caller's Add on this collection throws.
        /// The nameof references break compilation if those properties are renamed.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new[] { new NavigationRule(typeof(IsdmActivityAttachment), nameof(IsdmActivityAttachment.IsdmActivityId), true) };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[] { new NavigationRule(typeof(IsdmActivityHeader), nameof(IsdmActivityHeader.IsdmActivityId), false) };
        }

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
 
        /// <summary>
        /// Starts as an empty list, so a new activity has no attachments but never a null
        /// collection.
        /// </summary>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();
    }
}

/*
 * Concrete V2_38 activity that sits in the middle of a three-level chain, with IsdmActivityHeader
 * above it and a collection of IsdmActivityAttachment below it. It adds category, customer,
 * processor and employee references, each as an object plus a string id, and an IsdmDocuments
 * list. GetChildItems and GetParent describe both links, and each rule names its key property by
 * nameof so that renames stay in step.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Isdm
{
    [Schema(nameof(V2_38.Activity))]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmActivity : IndmActivity, IExportReference, INavigationRules
    {
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmCategoryId { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IsdmCustomerId { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IsdmProcessorId { get; set; }

        /// <summary>
        /// IsdmProcessor and IsdmEmployee have the same type, but only IsdmEmployee is named in the
        /// class's Employee attribute.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IsdmEmployeeId { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        /// <summary>
        /// This list starts empty, so a new activity can take documents without a null check.
        /// IsdmActivityAttachment.IsdmActivityId names this property in its Relationship attribute.
        /// </summary>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } =
            new List<IsdmActivityAttachment>();

        /// <summary>
        /// Unlike the other rules here, this one is a collection rule, keyed on each attachment's
        /// IsdmActivityId. It matches IsdmActivityAttachment.GetParent.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(
                    navigationType: typeof(IsdmActivityAttachment),
                    navigationPropertyName: nameof(IsdmActivityAttachment.IsdmActivityId),
                    isCollection: true)
            };
        }

        /// <summary>
        /// This has the same shape as the Time and vacation request parent rules: one
        /// non-collection rule keyed on the header's IsdmActivityId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                    navigationType: typeof(IsdmActivityHeader),
                    navigationPropertyName: nameof(IsdmActivityHeader.IsdmActivityId),
                    isCollection: false)
            };
        }
    }
}

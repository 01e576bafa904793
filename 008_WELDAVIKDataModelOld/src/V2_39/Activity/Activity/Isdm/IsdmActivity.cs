/*
 * Activity record extending IndmActivity that pairs four string id properties with the matching
 * loaded objects and answers the INavigationRules contract. GetChildItems points to
 * IsdmActivityAttachment through its IsdmActivityId, and GetParent points to IsdmActivityHeader
 * through the same property name. The third argument is true for the child rule and false for the
 * parent rule. Both methods build a new one-element array on every call, so callers get a fresh
 * instance each time.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_39;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmActivity : IndmActivity,
        IExportReference,
        INavigationRules
    {
        /// <summary>
        /// The id properties are marked CompareIgnore and ExportIgnore, while the object properties
        /// below carry DoNotRemove and DoNotInsert instead.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId {
            get;
            set;
        }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCustomerId {
            get;
            set;
        }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmProcessorId {
            get;
            set;
        }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId {
            get;
            set;
        }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmActivityAttachment), "IsdmActivityId", true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmActivityHeader), "IsdmActivityId", false)
            };
        }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationActivityCategory IsdmCategory {
            get; set;
        }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationContact IsdmCustomer {
            get;
            set;
        }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmProcessor {
            get; set;
        }

        /// <summary>
        /// This and IsdmProcessor share the type IsdmConfigurationEmployeeResource, and each is
        /// paired with its own id property.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty list, so a new activity has no documents rather than null.
        /// </summary>
        public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; }
            = new List<IsdmActivityAttachment>();
    }
}

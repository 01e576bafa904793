using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Activity;

namespace WELDAVIK.DataModel.Activity
{
    /// <summary>
    /// Sammelnachricht für Tätigkeiten
    /// </summary>
    [Schema(Schemas.Activity)]
    [CreateUpdate]
    [Header]
    public class IsdmActivityHeader : BaseProcess, IExportReferenceHeader
    {
        #region Parent
        /// <summary>
        /// Navigation Property Activity
        /// </summary>
        /// <value>Activity</value>
        public IsdmActivity IsdmActivity { get; set; }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>The parent identifier.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmActivityId { get; set; }
        #endregion

        #region Nativgation Item Single

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <returns>ICollection&lt;NavigationRule&gt;.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // A List is returned here, unlike the arrays used in IsdmActivity, so callers may add
            // to it. The activity is reached through this header's IsdmActivityId, and the string
            // must match that property name.
            List<NavigationRule> navigationRule = new List<NavigationRule>() {
                new NavigationRule(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityHeader), false)
            };

            return navigationRule;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>ICollection&lt;NavigationRule&gt;.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The header is the root, so there is no parent rule. Callers receive null, not an
            // empty collection.
            return null;
        }
        #endregion

        #region IExportReferenceHeader Members

        /// <summary>
        /// Gets or sets the can export.
        /// </summary>
        /// <returns><c>true</c> if [can export] [the specified exported ids]; otherwise, <c>false</c>.</returns>
        public bool CanExport()
        {
            // A header can always be exported. No condition is checked here.
            return true;
        }

        #endregion

    }
}

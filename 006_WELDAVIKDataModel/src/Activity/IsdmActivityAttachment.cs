using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Activity
{
    /// <summary>
    /// Anlagen
    /// </summary>
    [Schema(Schemas.Activity)]
    [CreateUpdate]
    public class IsdmActivityAttachment : BaseResource, IExportReference, INavigationRules
    {
        #region Initialization
        /// <summary>
        /// Init this instance.
        /// </summary>
        public IsdmActivityAttachment()
            : base()
        {
            // Creator, file URI and note start as empty strings. A new attachment defaults to the
            // first value of each enum, Template and External, which is also their zero value. The
            // category and parent ids stay null until the attachment is linked.
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the indm creator.
        /// </summary>
        /// <value>The indm creator.</value>
        public string IndmCreatorId { get; set; }
        /// <summary>
        /// Gets or sets the type of the indm file URI.
        /// </summary>
        /// <value>The type of the indm file URI.</value>
        public string IndmFileURI { get; set; }
        /// <summary>
        /// Gets or sets the indm note.
        /// </summary>
        /// <value>The indm note.</value>
        public string IndmNote { get; set; }
        /// <summary>
        /// Gets or sets the type of the indm.
        /// </summary>
        /// <value>The type of the indm.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        /// <summary>
        /// Gets or sets the type of the indm usage.
        /// </summary>
        /// <value>The type of the indm usage.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// Navigation Property Category
        /// </summary>
        /// <value>Category</value>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }
        #endregion

        #region Reference Properties
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }
        #endregion

        #region Parent
        /// <summary>
        /// Navigation Property Activity
        /// </summary>
        /// <value>Activity</value>
        [NavigationIgnore(true)]
        [JsonIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmActivity IsdmActivity { get; set; }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>The parent identifier.</value>
        [Relationship(nameof(IsdmActivity), nameof(IsdmActivity.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmActivityId { get; set; }
        #endregion

        #region Nativgation Item Single
        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>ICollection&lt;NavigationRule&gt;.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // This rule uses the four-argument form, which also names the attachment type as the
            // child. It points back to IsdmActivity through the same IsdmActivityId key that the
            // Relationship attribute ties to IsdmActivity.IsdmDocuments.
            NavigationRule[] navigationRule = new NavigationRule[] {
                new NavigationRule(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityAttachment), true)
            };

            return navigationRule;
        }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <returns>ICollection&lt;NavigationRule&gt;.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments are leaves and have no child rules. Callers get null here, not an empty
            // collection, and must check for it.
            return null;
        }
        #endregion
    }
}

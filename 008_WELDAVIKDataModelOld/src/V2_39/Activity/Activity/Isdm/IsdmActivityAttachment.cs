/*
 * Concrete activity attachment that points to its owning activity both by id and by object, and to
 * a file category in configuration. Its single navigation rule leads up to IsdmActivity directly,
 * not to a header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Isdm
{
    [Schema("Activity")]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        #region Properties



        /// <summary>
        /// Activity document category 
        /// </summary>        
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// The Relationship attribute ties this id to IsdmActivity and to that activity's
        /// IsdmDocuments property. Both names are given through nameof, so renames carry through.
        /// </summary>
        [Relationship(nameof(IsdmActivity), nameof(IsdmActivity.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmActivityId { get; set; }

        /// <summary>
        /// Instance of parent object <see cref="IsdmActivity"/> for purposes of export resolve
        /// </summary>        
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public Isdm.IsdmActivity IsdmActivity { get; set; }
        #endregion

        #region Methods
        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null because attachments have no child rules.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The parent rule is keyed by this class's IsdmActivityId and passes the attachment
            // type with true as the flag, where every other rule in these files passes false.
            return new[]
            {
                new NavigationRule(typeof(IsdmActivity), nameof(IsdmActivityId), typeof(IsdmActivityAttachment),
                    true)
            };
        }

        #region ModuleAttributes

        /// <summary>
        /// Reference on configuration
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public Configuration.Configuration.Isdm.IsdmConfigurationFileCategory IsdmCategory { get; set; }

        #endregion

        #endregion
    }
}

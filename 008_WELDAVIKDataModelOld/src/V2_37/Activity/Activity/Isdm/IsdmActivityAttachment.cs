/*
 * Concrete activity attachment that points back to its owning IsdmActivity through an id and a
 * navigation property, and also to a file category. Its navigation rules lead only upward, to the
 * activity.
 */
namespace WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Indm;
    using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    [Schema(GedmSchemaName.Activity)]
    [CreateUpdate]
    public class IsdmActivityAttachment : IndmActivityAttachment, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmCategoryId { get; set; }

        /// <summary>
        /// The Relationship attribute names IsdmActivity and its IsdmDocuments through nameof, so
        /// renaming either one changes the attribute's arguments.
        /// </summary>
        [Relationship(nameof(IsdmActivity), nameof(IsdmActivity.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmActivityId { get; set; }

        /// <summary>
        /// Related ownner literal
        /// </summary>
        [NavigationIgnore(true)]
        [JsonIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmActivity IsdmActivity { get; set; }
        public ICollection<NavigationRule> GetChildItems() => null;
        /// <summary>
        /// Each call returns a new, fixed-size, one-element array. Its rule names IsdmActivity, the
        /// IsdmActivityId property and this class, and passes true as the last argument, unlike the
        /// header rules.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new NavigationRule[]{
            new NavigationRule(typeof(IsdmActivity), nameof(this.IsdmActivityId), typeof(IsdmActivityAttachment), true)
        };
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }
    }
}

/*
 * Concrete configuration record for an attached file, holding a creator id, file URI, note,
 * attachment type, usage type and a category link. Each link to another record appears twice: once
 * as a reference or navigation value and once as a separate string id. IndmConfigurationSystemId
 * ties the attachment to the system that lists it in IndmDocuments, and the system object itself
 * is kept out of JSON.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public class IndmConfigurationAttachment : GedmResource, IConfigurationData
    {
        /// <summary>
        /// Sets the creator id, file URI and note to empty and the two enums to Template and
        /// External, so these fields are never null on a new attachment. IndmCategory and both id
        /// properties still start null.
        /// </summary>
        public IndmConfigurationAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        public GedmLocalReference IndmCategory
        {
            get;
            set;
        }

        public string IndmCreatorId
        {
            get;
            set;
        }

        public string IndmFileURI
        {
            get;
            set;
        }

        public string IndmNote
        {
            get;
            set;
        }

        /// <summary>
        /// StringEnumConverter writes the member name, such as "Template", instead of its number,
        /// so renaming an enum member changes the JSON this produces.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType
        {
            get;
            set;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType
        {
            get;
            set;
        }

        /// <summary>
        /// The attribute pairs this id with the IndmDocuments collection on
        /// IndmConfigurationSystem, which forms the many side of that link.
        /// </summary>
        [Relationship("IndmConfigurationSystem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmConfigurationSystemId
        {
            get;
            set;
        }

        /// <summary>
        /// JsonIgnore keeps the parent out of JSON. Without it, serializing a system would recurse
        /// through IndmDocuments back into the system.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem
        {
            get;
            set;
        }

        /// <summary>
        /// This is the id form of IndmCategory, and the attribute names
        /// IsdmConfigurationFileCategory as the referenced type.
        /// </summary>
        [Reference(typeof(IsdmConfigurationFileCategory))]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmCategoryId
        {
            get;
            set;
        }
    }
}

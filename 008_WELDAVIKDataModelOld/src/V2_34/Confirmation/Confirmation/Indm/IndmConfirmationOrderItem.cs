/*
 * Abstract base for confirmation order items, built on Generic.GedmOrder, that adds a note, an
 * application type, a priority, a status, passive-status and operation-type references, and a list
 * of attached documents. The protected constructor sets the non-null defaults that concrete
 * subclasses inherit: an empty note, the Project application type and the NotSet priority. Each of
 * the two references is held as a navigation property and as a separate string id. The three enums
 * are serialized through JSON converters rather than as raw numbers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;

#pragma warning disable CS0169

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    //------------------------------------------------------------------------------------------------------------
    // Interfaces
    //------------------------------------------------------------------------------------------------------------
    #region Interfaces
    #endregion

    //------------------------------------------------------------------------------------------------------------
    // Classes
    //------------------------------------------------------------------------------------------------------------
    #region Classes

    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public abstract class IndmConfirmationOrderItem : Generic.GedmOrder
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors

        protected IndmConfirmationOrderItem()
        {
            // An empty string rather than null, so code reading the note does not need a null
            // check on a newly created item.
            IndmNote = string.Empty;
            // New items default to the Project application type until a subclass or caller changes
            // it.
            IndmOrderApplicationType = Enums.Confirmation.IndmConfirmationOrderApplicationType.Project;
            // Priority starts explicitly as NotSet instead of whatever value the enum happens to
            // have at zero.
            IndmPriority = Enums.Confirmation.IndmPriority.NotSet;
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Construction Properties
        //------------------------------------------------------------------------------------------------------------
        #region Construction Properties
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        #endregion


        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties

        public string IndmNote { get; set; }
        /// <summary>
        /// StringEnumConverter writes the enum member's name instead of its number, and reads names
        /// back when deserializing.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Enums.Confirmation.IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }
        public Generic.GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// This attribute applies to IndmPriority even with the blank line in between, so priority
        /// is also written by name.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]

        public Enums.Confirmation.IndmPriority IndmPriority { get; set; }
        /// <summary>
        /// Navigation to the operation type. Its id is stored separately in IndmOperationTypeId,
        /// and setting one does not update the other.
        /// </summary>
        public Generic.GedmLocalReference IndmOperationType { get; set; }
        /// <summary>
        /// Status is not set in the constructor, so it starts at the enum's zero value. It is read
        /// and written through the domain's NullableStringToEnumConverter rather than
        /// StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public Enums.Confirmation.IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Id counterpart of IndmPassiveStatus, marked with CompareIgnore and ExportIgnore like the
        /// other id properties.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmPassiveStatusId { get; set; }
        /// <summary>
        /// Id counterpart of IndmOperationType.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmOperationTypeId { get; set; }
        #endregion
    }
    #endregion
}

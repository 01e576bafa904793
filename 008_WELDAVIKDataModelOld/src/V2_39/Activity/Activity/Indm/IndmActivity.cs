using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_39.Enums.Activity;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Indm
{
    /// <summary>
    /// Base activity fields shared by versioned activity types.
    /// </summary>
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivity : GedmOrder
    {
        #region Constructors

        /// <summary>
        /// The resubmission date is non-nullable, so it starts at the default value, and a new
        /// activity starts in the Created status.
        /// </summary>
        protected IndmActivity()
        {
            IndmResubmissionDate = default(DateTimeOffset);
            IndmStatus = IndmActivityStatus.Created;

        }

        #endregion

        #region Attributes

        /// <summary>
        /// Priority of current activity
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityPriority IndmActivityPriority { get; set; }


        /// <summary>
        /// Date of finishing activity
        /// </summary>
        public DateTimeOffset? IndmDoneDate { get; set; }


        /// <summary>
        /// Selected item related to activity
        /// </summary>
        public string IndmItemId { get; set; }

        /// <summary>
        /// Note and / or comment about activity
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Resource that will do the activity
        /// </summary>
        public string IndmResourceAllocationId { get; set; }

        /// <summary>
        /// Date of submiting uncomplete activity in scheduler
        /// </summary>
        public DateTimeOffset IndmResubmissionDate { get; set; }

        /// <summary>
        /// Id of selected service request
        /// </summary>
        public string IndmServiceRequestId { get; set; }

        /// <summary>
        /// Current status of activity
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityStatus IndmStatus { get; set; }

        #endregion
    }
}

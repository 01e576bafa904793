using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using WELDAVIK.DataModel.Old.V2_39.Infrastructure.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Objekt Isdm potvrzení je základní element Isdm potvrzení, v rámci svých vlastností definuje, 
    /// o jaký typ výkonu se jedná. Toto potvrzení odpovídá i samostatnému potvrzení v aplikaci Mobilní Isdm klient.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules, IExportDelete, IDateTimeOffsetValidation
    {
        /// <summary>
        /// Collection of costs in confirmation
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        /// <summary>
        /// Collection of documents in confirmation
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// IndmConfirmationObject constructor
        /// </summary>
        public IndmConfirmationObject()
        {
            // Every default is set here rather than left to the field initialiser, so a new
            // confirmation always starts as an unbilled, non-fixed productive worktime plan with
            // zero volume.
            IndmBillable = false;
            IndmFixed = false;
            IndmHasCostPermission = false;
            // Worktime is the default kind of work, so a record that never sets it is treated as
            // worktime and not left at whatever the enum's zero value is.
            IndmKindOfWork = IndmKindOfWork.Worktime;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            // The volume is nullable, yet a new object starts at zero rather than null, so "no
            // volume given" and "zero volume" look the same until something sets it to null.
            IndmVolume = 0L;
            // IndmIsDeleted is not mapped and is skipped by the repository and by comparison, so
            // this false default only holds for the in-memory and JSON form; its converter also
            // reads a null JSON value as false.
            IndmIsDeleted = false;
            // A new confirmation assumes the current employee is the driver; callers must clear
            // this explicitly for passengers.
            IndmIsDriver = true;
        }

        /// <summary>
        /// Fakturovat
        /// </summary>
        public bool IndmBillable { get; set; }

        /// <summary>
        /// Ujetá vzdálenost v km
        /// </summary>
        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// Datum a čas konce práce
        /// </summary>
        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmEnd { get; set; }

        /// <summary>
        /// Externí referenční ID pracovního kroku
        /// </summary>
        public string IndmExternalWorkStepReferenceId { get; set; }

        /// <summary>
        /// Fixní
        /// </summary>
        public bool IndmFixed { get; set; }

        /// <summary>
        /// Má</summary>
        public bool? IndmHasCostPermission { get; set; }

        /// <summary>
        /// Je smazáno
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Druh práce
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmKindOfWork IndmKindOfWork { get; set; }

        /// <summary>
        /// Poznámka
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Typ objektu potvrzení Isdm
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        /// <summary>
        /// Doba pauzy na cestu v minutách
        /// </summary>
        public string IndmPauseTime { get; set; }

        /// <summary>
        /// Datum a čas záhájení práce
        /// </summary>
        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }

        /// <summary>
        /// Druh výkonu
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Celková množstevní hodnota výkonu, tj. počet zpracovaných hodin, pokud je příznak typu času na výkonu aktuální a typ času je měřeno, nebo celková měřená hodnota kdykoliv jindy.
        /// </summary>
        public long? IndmVolume { get; set; }

        /// <summary>
        /// Jednotka množstevní hodnoty výkonu(Indm potvrzení)
        /// </summary>
        public GedmLocalReference IndmVolumeUnit { get; set; }

        /// <summary>
        /// Posun časového pásma začátku
        /// </summary>
        public double? IndmStartUtcOffset { get; set; }

        /// <summary>
        /// Posun časového pásma konce
        /// </summary>
        public double? IndmEndUtcOffset { get; set; }

        /// <summary>
        /// Pokud je true, je aktuální zaměstnanec řidičem vozidla 
        /// </summary>
        public bool IndmIsDriver { get; set; }

        /// <summary>
        /// Konfigurace jednotek množstevních hodnot(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmVolumeUnitId { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance(Isdm potvrzení)
        /// </summary>
        [Relationship("IndmConfirmationResourceAllocation", nameof(IndmConfirmationResourceAllocation.IndmActuals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance(Isdm potvrzení)
        /// </summary>
        [Relationship("IndmConfirmationResourceAllocation", nameof(IndmConfirmationResourceAllocation.IndmResiduals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmResidualResourceAllocationId { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }

        /// <summary>
        /// Isdm potvrzení (Isdm potvrzení)
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId))]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }

        /// <summary>
        /// Plánované množství(Isdm potvrzení)
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public long? IndmPlannedVolume { get; set; }

        #region  UTC Offset Changes

        /// <summary>
        /// Based on property if validate UTC Offset property value.
        /// </summary>
        /// <param name="utcOffsetPropertyName">Given property name.</param>
        /// <returns>True if validate successfully.</returns>
        public bool CanImportUtcOffset(string utcOffsetPropertyName)
        {
            // The result starts as true, so any property name other than the two offset names
            // passes validation.
            var result = true;

            // The names are matched as exact case-sensitive strings, so renaming either offset
            // property without changing the case labels would make it skip validation silently.
            switch (utcOffsetPropertyName)
            {
                case "IndmStartUtcOffset":
                    // The start offset is checked against the start timestamp, so each offset is
                    // only judged together with its own time value.
                    result = DateTimeOffsetExtensions.CanImportUtcOffset(IndmStart, IndmStartUtcOffset);
                    break;
                case "IndmEndUtcOffset":
                    // The end offset is checked the same way against the end timestamp, not
                    // against the start.
                    result = DateTimeOffsetExtensions.CanImportUtcOffset(IndmEnd, IndmEndUtcOffset);
                    break;
                default:
                    break;
            }

            // This is also true for an unknown or null property name, because the switch then only
            // reaches the default case.
            return result;
        }

        #endregion

        /// <summary>
        /// Configure navigation items for childs
        /// </summary>
        /// <returns></returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments and costs are both navigated through their IndmConfirmationObjectId
            // foreign key, so each child must carry this object's id to be found from it.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment),nameof(IndmAttachment.IndmConfirmationObjectId),true),
                new NavigationRule(typeof(IndmConfirmationCost),nameof(IndmConfirmationCost.IndmConfirmationObjectId), true)
            };
        }

        /// <summary>
        /// Configure navigation items for parrents
        /// </summary>
        /// <returns></returns>
        public ICollection<NavigationRule> GetParent()
        {
            // There are four rules because one confirmation can hang under a project or a service
            // allocation, either as an actual or as a residual; each of the two id properties
            // needs a rule for both allocation types.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmResidualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmResidualResourceAllocationId), typeof(IndmConfirmationObject), true),

                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), false)
            };
        }
    }
}

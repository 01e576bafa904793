/*
 * Abstract file category resource on GedmResource carrying one flag, IndmDefaultAppFileCategory.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationFileCategory : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationFileCategory()
        {
            // Sets false explicitly, which is also the bool default, so a new category is not
            // marked as the default.
            IndmDefaultAppFileCategory = false;
        }

        public bool IndmDefaultAppFileCategory
        {
            get;
            set;
        }
    }
}

/*
 * Abstract operation type resource on GedmResource that adds one string, IndmColor; the protected
 * constructor is empty, so IndmColor starts null.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationOperationType : GedmResource,
        IConfigurationData
    {
        public string IndmColor
        {
            get;
            set;
        }
        protected IndmConfigurationOperationType()
        {
        }
    }
}

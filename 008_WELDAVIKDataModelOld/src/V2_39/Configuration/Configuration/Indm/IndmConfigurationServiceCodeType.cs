/*
 * Abstract service code type resource on GedmResource with no members of its own; the empty
 * protected constructor leaves instantiation to subclasses.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationServiceCodeType : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationServiceCodeType()
        {
        }
    }
}

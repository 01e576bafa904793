/*
 * Abstract configuration category resource built on GedmResource that adds no members; its
 * protected constructor lets only derived classes create instances.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityCategory : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationActivityCategory()
        {
        }
    }
}

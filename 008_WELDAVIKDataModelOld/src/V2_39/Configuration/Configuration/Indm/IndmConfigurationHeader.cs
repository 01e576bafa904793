/*
 * Abstract configuration header that, unlike most classes here, derives from GedmProcess rather
 * than GedmResource, and adds no members of its own.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationHeader : GedmProcess,
        IConfigurationData
    {
        protected IndmConfigurationHeader()
        {
        }
    }
}

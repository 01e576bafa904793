/*
 * Abstract configuration header built on GedmProcess rather than GedmResource, with no members of
 * its own.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationHeader : GedmProcess, IConfigurationData
    {
    }
}

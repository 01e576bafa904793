/*
 * Abstract configuration record that derives from GedmProcess instead of GedmResource, unlike the
 * other records here, and adds no members.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationHeader : GedmProcess, IConfigurationData
    {
        protected IndmConfigurationHeader()
        {
        }
    }
}

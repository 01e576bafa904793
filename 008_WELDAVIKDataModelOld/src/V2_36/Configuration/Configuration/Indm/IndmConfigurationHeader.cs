/*
 * Abstract configuration header built on GedmProcess instead of GedmResource, adding no members of
 * its own.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationHeader : GedmProcess
    {
        protected IndmConfigurationHeader()
        {
        }
    }
}

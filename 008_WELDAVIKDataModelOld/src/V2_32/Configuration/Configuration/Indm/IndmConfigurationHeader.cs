/*
 * Abstract configuration header that derives from GedmProcess rather than GedmResource and has no
 * members of its own.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationHeader : GedmProcess
    {
    }
}

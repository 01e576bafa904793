/*
 * Empty abstract configuration record for vacation types on top of GedmResource; the constructor
 * sets nothing.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    /// <summary>
    /// Configuration for Vacation Types
    /// </summary>
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationVacationType : GedmResource
    {
        protected IndmConfigurationVacationType()
        {

        }
    }
}

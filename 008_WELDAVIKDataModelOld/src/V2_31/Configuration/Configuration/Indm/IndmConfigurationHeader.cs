/*
 * Abstract configuration header derived from GedmProcess rather than GedmResource, with no added
 * members.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationHeader : GedmProcess
{

}

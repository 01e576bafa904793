/*
 * Abstract vacation type configuration that adds no members to GedmResource.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;

using Domain.Attributes;
using Generic;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationVacationType : GedmResource;

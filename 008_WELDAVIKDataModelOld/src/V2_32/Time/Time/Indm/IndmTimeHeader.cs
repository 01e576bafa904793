/*
 * Abstract Time-schema header type that adds no members to GedmProcess.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Time.Time.Indm;

using Domain.Attributes;
using Generic;

[Schema("Time")]
[CreateUpdate]
public abstract class IndmTimeHeader : GedmProcess;

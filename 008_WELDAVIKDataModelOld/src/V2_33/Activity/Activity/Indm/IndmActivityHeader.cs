/*
 * Abstract Activity header type that adds no members to GedmProcess.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Indm;

using Domain.Attributes;
using Generic;

[Schema("Activity")]
[CreateUpdate]
public abstract class IndmActivityHeader : GedmProcess;

/*
 * Abstract VacationRequest header type that adds no members to GedmProcess.
 */
namespace WELDAVIK.DataModel.Old.V2_32.VacationRequest.VacationRequest.Indm;

using Domain.Attributes;
using Generic;

[Schema("VacationRequest")]
[CreateUpdate]
public abstract class IndmVacationRequestHeader : GedmProcess;

/*
 * Abstract Time-schema header base that adds nothing to GedmProcess beyond its schema and
 * create-update attributes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Time.Time.Indm
{
    [Schema("Time")]
	[CreateUpdate]
	public abstract class IndmTimeHeader : GedmProcess
    {
		protected IndmTimeHeader()
		{

		}
		
	}
}

/*
 * Abstract Gedm-schema, MultiRoot base for orders; adds nothing to GedmObject.
 */
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
[MultiRoot]
public abstract class GedmOrder : GedmObject
{
    protected GedmOrder() { }
}

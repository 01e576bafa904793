/*
 * Abstract Gedm-schema, MultiRoot base for resources such as request items and attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
[MultiRoot]
public abstract class GedmResource : GedmObject
{
}

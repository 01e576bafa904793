namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents an EXF resource data model.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmResource : GedmObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmResource"/> class.
        /// </summary>
        protected GedmResource()
        {
        }
    }
}

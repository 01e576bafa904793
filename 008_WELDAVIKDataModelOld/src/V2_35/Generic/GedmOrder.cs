namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents an EXF order data model.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmOrder : GedmObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmOrder"/> class.
        /// </summary>
        protected GedmOrder()
        {
        }
    }
}

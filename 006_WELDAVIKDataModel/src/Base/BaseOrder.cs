using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Base
{
    /// <summary>
    /// Base class for all gedm order entities.
    /// </summary>
    [MultiRoot]
    public abstract class BaseOrder : BaseObject
    {
        #region Initialization
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected BaseOrder()
            : base()
        {
        }
        #endregion
    }
}

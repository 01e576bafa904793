using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Base
{
    /// <summary>
    /// Base class for all gedm resource entities.
    /// </summary>
    [MultiRoot]
    public abstract class BaseResource : BaseObject
    {
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected BaseResource()
            : base()
        {
        }
    }
}

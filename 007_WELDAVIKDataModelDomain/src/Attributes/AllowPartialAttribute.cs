/*
 * Marker attribute with no data, detected through AttributeHelpers.HasAllowPartialAttribute,
 * including on derived types.
 */
namespace WELDAVIK.DataModel.Domain.Attributes
{
    public class AllowPartialAttribute : System.Attribute
    {
        public AllowPartialAttribute()
        {
        }
    }
}

/*
 * Property marker with no data; AllowMultiple permits repeating it, although repeats add nothing.
 */
namespace WELDAVIK.DataModel.Domain.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public class RepositoryIgnoreAttribute : System.Attribute
    {
        public RepositoryIgnoreAttribute()
        {
        }
    }
}

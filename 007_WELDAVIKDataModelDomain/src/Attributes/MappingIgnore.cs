/*
 * Inherited class marker; HasMappingIgnoreAttribute finds it on derived classes as well.
 */
namespace WELDAVIK.DataModel.Domain.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public class MappingIgnore : System.Attribute
    {
        public MappingIgnore()
        {
        }
    }
}

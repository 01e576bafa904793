/*
 * Property attribute holding two strings, a RelatesTo target and a Property name, both unchecked;
 * at most one per property, and not inherited.
 */
namespace WELDAVIK.DataModel.Domain.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class RelationshipAttribute : System.Attribute
    {
        public string RelatesTo { get; }
        public string Property { get; }

        public RelationshipAttribute(string relatesTo, string property)
        {
            RelatesTo = relatesTo;
            Property = property;
        }
    }
}

/*
 * Class attribute holding one name string, exposed through the virtual Name so subclasses can
 * override it. Four constants, each equal to its own identifier through nameof (for example, Gedm
 * is "Gedm"), supply fixed names to pass to the constructor.
 */
namespace WELDAVIK.DataModel.Domain.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class SchemaAttribute : System.Attribute
    {
        public const string Confirmation = nameof(Confirmation);
        public const string Gedm = nameof(Gedm);
        public const string Internal = nameof(Internal);
        public const string ServiceRequest = nameof(ServiceRequest);

        private readonly string _name;

        public SchemaAttribute(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Original class name.
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
        }
    }
}

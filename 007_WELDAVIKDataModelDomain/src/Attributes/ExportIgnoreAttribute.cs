namespace WELDAVIK.DataModel.Domain.Attributes
{
    /// <summary>
    /// This attribute will ignore this property when exporting Gedm messages.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class ExportIgnoreAttribute : System.Attribute
    {
        public bool Ignore { get; }

        public ExportIgnoreAttribute(bool ignore = true)
        {
            Ignore = ignore;
        }
    }
}

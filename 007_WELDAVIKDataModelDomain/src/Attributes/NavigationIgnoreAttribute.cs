namespace WELDAVIK.DataModel.Domain.Attributes
{
    /// <summary>
    /// This attribute will ignore this property when performing Gedm reflection for loading navigation tables. 
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class NavigationIgnoreAttribute : System.Attribute
    {
        public bool Ignore { get; }

        public NavigationIgnoreAttribute(bool ignore = true)
        {
            Ignore = ignore;
        }
    }
}

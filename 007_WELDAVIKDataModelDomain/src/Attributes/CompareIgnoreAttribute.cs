namespace WELDAVIK.DataModel.Domain.Attributes
{
    /// <summary>
    /// This attribute will ignore any properties decorated with it when comparing.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class CompareIgnoreAttribute : System.Attribute
    {
        public CompareIgnoreAttribute()
        {
        }
    }
}

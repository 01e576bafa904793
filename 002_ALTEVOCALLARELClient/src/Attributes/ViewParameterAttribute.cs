using System;

namespace ALTEVO.CALLAREL.Client.Attributes
{
    /// <summary>
    /// Marks a view model property that its view sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ViewParameterAttribute : Attribute
    {
    }
}

using System;

namespace ALTEVO.CALLAREL.Client.Attributes
{
    /// <summary>
    /// Marks a view model property that is passed in when navigating to its page.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PageParameterAttribute : Attribute
    {
        public PageParameterAttribute(bool mandatory)
        {
            Mandatory = mandatory;
        }

        public bool Mandatory { get; }
    }
}

/*
 * Property marker carrying no data; only whether it is present matters.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotRemoveAttribute : System.Attribute
    {
        public DoNotRemoveAttribute()
        {
        }
    }
}

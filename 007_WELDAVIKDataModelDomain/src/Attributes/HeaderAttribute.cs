/*
 * Class marker that is not inherited; HasHeaderAttribute checks only the exact type.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute()
        {
        }
    }
}

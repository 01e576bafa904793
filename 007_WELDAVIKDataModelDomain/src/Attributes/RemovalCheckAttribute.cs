/*
 * Class marker with no data; only whether it is present matters.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RemovalCheckAttribute : Attribute
    {
        public RemovalCheckAttribute()
        {
        }
    }
}

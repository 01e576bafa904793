/*
 * Class marker declared non-inherited, so lookups find it only on the type that carries it
 * directly.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SingleAttribute : System.Attribute
    {
        public SingleAttribute()
        {
        }
    }
}

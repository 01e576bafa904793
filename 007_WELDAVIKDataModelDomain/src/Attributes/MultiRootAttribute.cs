/*
 * Single-use, non-inherited class marker; HasMultiRootAttribute checks only the exact type, not
 * its bases.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class MultiRootAttribute : Attribute
    {
        public MultiRootAttribute()
        {
        }
    }
}

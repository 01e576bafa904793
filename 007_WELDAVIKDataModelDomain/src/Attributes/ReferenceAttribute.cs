/*
 * Property attribute naming a reference table by its Type; it is repeatable, so one property may
 * point at several tables.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public sealed class ReferenceAttribute : System.Attribute
    {
        public ReferenceAttribute(Type referenceTableType)
        {
            ReferenceTableType = referenceTableType;
        }

        public Type ReferenceTableType { get; }
    }
}

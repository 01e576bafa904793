/*
 * Property attribute that stores a parent type and a property name as given, with no null or
 * existence check on either.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CircularReferenceAttribute : System.Attribute
    {
        public Type ParentType { get; }
        public string PropName { get; }

        public CircularReferenceAttribute(Type parentType, string propName)
        {
            ParentType = parentType;
            PropName = propName;
        }
    }
}

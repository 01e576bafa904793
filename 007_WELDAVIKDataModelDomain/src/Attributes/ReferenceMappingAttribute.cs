/*
 * Property attribute storing a parent type and the name of a property on that parent, both kept
 * exactly as passed, without null checks.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ReferenceMappingAttribute : System.Attribute
    {
        public string ParentProperty { get; }
        public Type ParentType { get; }

        public ReferenceMappingAttribute(Type parentType, string parentProperty)
        {
            ParentProperty = parentProperty;
            ParentType = parentType;
        }
    }
}

/*
 * Class attribute holding one property name as a string, stored as given and never resolved or
 * checked here.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EmployeeAttribute : System.Attribute
    {
        public string EmployeeProperty { get; }

        public EmployeeAttribute(string employeeProperty)
        {
            EmployeeProperty = employeeProperty;
        }
    }
}

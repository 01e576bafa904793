/*
 * Class attribute pairing a local reference property name with a configuration property name.
 * AllowMultiple lets one class carry several pairs, each read back as a separate instance.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class NotificationAttribute : System.Attribute
    {
        public NotificationAttribute(string localReferencePropertyName, string configurationPropertyName)
        {
            LocalReferencePropertyName = localReferencePropertyName;
            ConfigurationPropertyName = configurationPropertyName;
        }

        public string LocalReferencePropertyName { get; }
        public string ConfigurationPropertyName { get; }
    }
}

/*
 * Property attribute holding one notification parent path string; AllowMultiple lets a single
 * property list several paths, and it is not inherited.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public sealed class NotificationUpdateAttribute : System.Attribute
    {
        public NotificationUpdateAttribute(string notificationParentPath)
        {
            NotificationParentPath = notificationParentPath;
        }

        public string NotificationParentPath { get; }
    }
}

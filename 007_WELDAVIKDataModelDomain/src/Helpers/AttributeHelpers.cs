/*
 * Extension methods on Type that report whether a given attribute is present. Each returns false
 * for a null type, because the null-conditional makes the test null != null. Most also search base
 * classes, but HasMultiRootAttribute and HasHeaderAttribute look only at the type itself.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System;
using System.Reflection;

namespace WELDAVIK.DataModel.Domain.Helpers
{
    public static class AttributeHelpers
    {
        public static bool HasSingleAttribute(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(SingleAttribute), true) != null;
        }

        public static bool HasMappingIgnoreAttribute(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(MappingIgnore), true) != null;
        }


        public static bool HasAllowPartialAttribute(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(AllowPartialAttribute), true) != null;
        }

        public static bool HasCreateUpdateAttribute(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(CreateUpdateAttribute), true) != null;
        }

        public static bool HasMultiRootAttribute(this Type source)
        {
            // Inherit is false here, matching the attribute's own Inherited = false.
            return source?.GetTypeInfo().GetCustomAttribute(typeof(MultiRootAttribute), false) != null;
        }

        public static bool HasHeaderAttribute(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(HeaderAttribute), false) != null;
        }

        public static bool HasClientSynchronizationOnlyAttribute(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(ClientSynchronizationOnlyAttribute), true) != null;
        }

        /// <summary>
        /// T must derive from Attribute. If a type carries more than one T, such as repeated
        /// NotificationAttribute, GetCustomAttribute throws instead of returning.
        /// </summary>
        public static bool HasCustomAttribute<T>(this Type source)
        {
            return source?.GetTypeInfo().GetCustomAttribute(typeof(T), true) != null;
        }
    }
}

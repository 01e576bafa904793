using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// Public instance properties of a type; for an interface, those of the interfaces it
        /// extends as well.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPublicProps(Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Concat(type.IsInterface ? type.GetInterfaces().SelectMany(i => i.GetProperties(BindingFlags.Public | BindingFlags.Instance)) : Enumerable.Empty<PropertyInfo>());
    }
}

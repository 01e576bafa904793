/*
 * Immutable description of one navigation: a navigation type, a property name, that property's
 * type, and whether it is a collection. Both constructors throw ArgumentNullException for a null
 * type or name, and the shorter one reuses the navigation type as the property type.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public class NavigationRule
    {
        public NavigationRule(Type navigationType, string navigationPropertyName, Type navigationPropertyType, bool isCollection = false)
        {
            NavigationType = navigationType ?? throw new ArgumentNullException(nameof(navigationType));
            NavigationPropertyName = navigationPropertyName ?? throw new ArgumentNullException(nameof(navigationPropertyName));
            NavigationPropertyType = navigationPropertyType ?? throw new ArgumentNullException(nameof(navigationPropertyType));
            IsCollection = isCollection;
        }

        /// <summary>
        /// For example, new NavigationRule(typeof(X), "Items", true) sets NavigationPropertyType to
        /// typeof(X) and IsCollection to true.
        /// </summary>
        public NavigationRule(Type navigationType, string navigationPropertyName, bool isCollection = false)
        {
            NavigationType = navigationType ?? throw new ArgumentNullException(nameof(navigationType));
            NavigationPropertyName = navigationPropertyName ?? throw new ArgumentNullException(nameof(navigationPropertyName));
            NavigationPropertyType = navigationType;
            IsCollection = isCollection;
        }

        public Type NavigationType { get; }
        public string NavigationPropertyName { get; }
        public Type NavigationPropertyType { get; }
        public bool IsCollection { get; }
    }
}

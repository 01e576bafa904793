/*
 * Searches a contact without regard to case: each readable string property that
 * ReflectionHelper.GetPublicProps reports for IContact is read from the instance, with null values
 * treated as empty. The result is true when any of them contains value.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class ContactExtenstion
    {
        public static bool ContainsValueInAnyField(this IContact contact, string value) =>   
            ReflectionHelper
                .GetPublicProps(typeof(IContact))
                .Where(prop => prop.CanRead)
                .Where(prop => prop.PropertyType == typeof(string))
                .Select(x => x.GetValue(contact)?.ToString() ?? string.Empty)
                .ToList()
                .Any(x => x.ToLower().Contains(value.ToLower()));
    }
}

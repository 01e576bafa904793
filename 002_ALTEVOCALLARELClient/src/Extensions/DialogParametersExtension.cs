/*
 * Stores and reads dialog parameters keyed by their type: the key is the type name with its first
 * letter lower-cased, so DateTime becomes 'dateTime'. T is the compile-time type, so a derived
 * object passed as its base type is filed under the base type's name.
 */
using Prism.Common;
using Prism.Services.Dialogs;
using System;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class DialogParametersExtension
    {
        public static void Add<T>(this IDialogParameters parameters, T parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            ((IParameters)parameters).Add(_Camelize(typeof(T).Name), parameter);
        }

        public static T GetParameterValue<T>(this IDialogParameters parameters)
        {
            if (((IParameters)parameters).TryGetValue<T>(_Camelize(typeof(T).Name), out T value))
            {
                return value;
            }
            // A missing key gives default(T), e.g. null or 0, which cannot be told apart from a
            // stored default.
            return default(T);
        }
        private static string _Camelize(string str) => char.ToLowerInvariant(str[0]) + str.Substring(1);
    }
}

using System;
using System.Diagnostics;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    public static class Ensure
    {
        /// <summary>
        /// Throws an System.ArgumentNullException if the argument is null.
        /// </summary>
        /// <param name="argument">The object that cannot be null.</param>
        /// <param name="argumentName">The name of the argument being tested.</param>
        [DebuggerStepThrough]
        public static void NotNull(object argument, string argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName, "The parameter cannot be null.");
            }
        }

        /// <summary>
        /// Throws an System.ArgumentNullException if the argument is null.
        /// </summary>
        /// <param name="argument">The object that cannot be null.</param>
        /// <param name="argumentName">The name of the argument being tested.</param>
        [DebuggerStepThrough]
        public static T NotNull<T>(this T argument, string argumentName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName, "The parameter cannot be null.");
            }

            return argument;
        }

        /// <summary>
        /// Throws an System.ArgumentNullException if the argument is null.
        /// </summary>
        /// <param name="argument">The object that cannot be null.</param>
        [DebuggerStepThrough]
        public static void NotNull(object argument)
        {
            if (argument == null)
            {
                throw new ArgumentNullException("argument", "The parameter cannot be null.");
            }
        }

        /// <summary>
        /// Throws an System.ArgumentNullException if the argument is null or empty.
        /// </summary>
        /// <param name="argument">The string that cannot be null or empty.</param>
        [DebuggerStepThrough]
        public static void NotNullOrEmpty(string argument)
        {
            if (string.IsNullOrEmpty(argument))
            {
                throw new ArgumentNullException("argument", "The parameter cannot be null or empty.");
            }
        }

        /// <summary>
        /// Checks an index against an array and throws ArgumentNullException for a null array
        /// before any bounds check.
        /// </summary>
        public static void InRange(object[] array, int index, string arrayName, string indexName)
        {
            NotNull(array, arrayName);
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(indexName, "The index cannot be negative.");
            }
            // Valid indexes run from 0 to Length - 1, so any index on an empty array fails here.
            if (index >= array.Length)
            {
                throw new ArgumentOutOfRangeException(indexName, "The index is outside the bounds of the array.");
            }
        }
    }
}

/*
 * Builds a DispatchProxy implementation of any interface that sends every call to one answer
 * function, keyed by member name (property getters arrive as get_Name) and arguments. Its static
 * constructor points CALLAREL_DATA_DIR at a fresh temp folder before the first fake is made.
 */
using System;
using System.IO;
using System.Reflection;

namespace Client.Tests
{
    // A test double for an interface: calls are answered by name, unanswered ones give the default value.
    public class Fake : DispatchProxy
    {
        private Func<string, object[], object> _answer;

        static Fake() => Environment.SetEnvironmentVariable("CALLAREL_DATA_DIR", TempFolder());

        public static T Of<T>(Func<string, object[], object> answer = null)
        {
            var proxy = Create<T, Fake>();
            ((Fake)(object)proxy)._answer = answer ?? ((name, args) => null);
            return proxy;
        }

        public static string TempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "client-tests", Guid.NewGuid().ToString("N"))).FullName;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var result = _answer(method.Name, args);
            // A null answer for a value-type return becomes a boxed zero (false for bool, 0 for
            // int), so callers never unbox null; void is excluded because it can't be
            // instantiated.
            return result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : result;
        }
    }
}

using System;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// A switch met a value of T it has no case for.
    /// </summary>
    public class UnexpectedEnumValueException<T> : Exception
    {
        public UnexpectedEnumValueException(T value) : base($"Value '{value}' of {typeof(T).Name} is not expected.")
        {
        }
    }
}

using System;

namespace ALTEVO.CALLAREL.Client.Interfaces.Exceptions
{
    /// <summary>
    /// Stored data breaks a relation the code relies on.
    /// </summary>
    public class InconsistentDataException : Exception
    {
        public InconsistentDataException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A configuration table has no row whose field holds the looked-up value.
    /// </summary>
    public class MissingConfigurationDataException : Exception
    {
        public MissingConfigurationDataException(string tableName, string fieldName, string value)
            : base($"{tableName}: no row with {fieldName} = '{value}'.")
        {
        }
    }

    /// <summary>
    /// The operation can't run while a synchronization is in progress.
    /// </summary>
    public class SynchronizationOngoingException : Exception
    {
    }
}

namespace WELDAVIK.Discovery.Shared
{
    public abstract class MessageBase
    {
        /// <summary>
        /// Carries one of the OperationNames values (e.g. "AddApplication"); set by the sender,
        /// and filled on deserialization.
        /// </summary>
        public string MessageName { get; set; }

        protected MessageBase() { }
    }
}

namespace WELDAVIK.Discovery.Shared
{
    public abstract class MessageBase
    {
        /// <summary>
        /// Getter-only with no setter anywhere in this class, so it stays null unless set
        /// elsewhere.
        /// </summary>
        public string MessageName { get; }

        protected MessageBase() { }
    }
}

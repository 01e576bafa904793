namespace ALTEVO.CALLAREL.Client.Navigation
{
    /// <summary>
    /// This static class contains the definition of all the query parameters in use when doing Page navigation
    /// </summary>
    public static class NavigationParameterKey
    {
        /// <summary>
        /// Sender and receiver must use the same key string to pass a navigation parameter.
        /// </summary>
        public static string DialogContact = "Contact";
        public static string Note = "Note";
        public static string CalendarEventEntity = "CalendarEventEntity";
    }
}

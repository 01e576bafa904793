/*
 * A static catalogue of string constants used as event names for the logging calls. Each value is
 * what a sink receives, so changing a value changes the recorded event name, while renaming a
 * field does not. Fields set with nameof hold exactly the field's identifier, and the rest hold
 * free-form text with spaces.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public static class AnalyticsName
    {
        /// <summary>
        /// nameof gives the identifier itself, so AppSettings holds the text AppSettings, and
        /// renaming the field also renames the event.
        /// </summary>
        public static String AppSettings = nameof(AppSettings);
        /// <summary>
        /// Free-form values keep their spacing and casing, so a search in the analytics backend
        /// must match this exact text, not the field name.
        /// </summary>
        public static String AddCalendarEvent = "Add calendar event";
        public static String CalendarSync = nameof(CalendarSync);
        public static String Command = nameof(Command);
        public static String Convert = nameof(Convert);
        public static String DataInconsistency = "Data Inconsistency";
        public static String DataConflictResolution = "Data Conflict Resolution";
        /// <summary>
        /// DataCreate holds just Create, without the Data prefix that the neighbouring DataDelete,
        /// DataLoad and DataSave values carry.
        /// </summary>
        public static String DataCreate = "Create";
        public static String DataDelete = "Data Delete";
        public static String DataLoad = "Data Load";
        public static String DataSave = "Data Save";
        public static String Deserialization = nameof(Deserialization);
        public static String DidEnterBackground = nameof(DidEnterBackground);
        public static String DeleteCalendar = "Delete calendar";
        public static String DeleteCalendarEvent = "Delete calendar event";
        public static String Environment = nameof(Environment);
        public static String Error = nameof(Error);
        public static String FileDownload = "File Download";
        public static String FileUpload = "File Upload";
        public static String FileDelete = "File Delete";
        public static String FileCopy = "File Copy";
        /// <summary>
        /// The lowercase string keyword names the same System.String type as String, so these four
        /// fields behave like the rest.
        /// </summary>
        public static string FileMeasuredDownload = nameof(FileMeasuredDownload);
        public static string FileDownloadSize = nameof(FileDownloadSize);
        public static string FileUploadSize = nameof(FileUploadSize);
        public static string FileMeasuredUpload = nameof(FileMeasuredUpload);
        public static String GetDownloadLink = "Get Download Link";
        public static String GetCalendar = "Get calendar";
        public static String GetCalendarEvent = "Get calendar event";
        public static String License = nameof(License);
        public static String LogIn = "Log In";
        public static String LogOut = "Log Out";
        public static String Navigation = nameof(Navigation);
        /// <summary>
        /// The value abbreviates parameters to params, so it differs from the field name.
        /// </summary>
        public static String NavigationParametersRetrieved = "Navigation params retrieved";
        public static String OnActivated = nameof(OnActivated);
        public static String Open = nameof(Open);
        public static String OnResignActivation = nameof(OnResignActivation);
        public static String OnResume = nameof(OnResume);
        public static String OnStart = nameof(OnStart);
        public static String OnSleep = nameof(OnSleep);
        public static String PickFile = nameof(PickFile);
        public static String PushNotification = "Push Notification";
        public static String ProtocolGeneration = "Protocol Generation";
        public static String ProtocolMerge = "Protocol Merge";
        /// <summary>
        /// PreUpgrade and PostUpgrade record Pre Update and Post Update, while Upgrade records its
        /// own identifier, Upgrade.
        /// </summary>
        public static String PreUpgrade = "Pre Update";
        public static String PostUpgrade = "Post Update";
        public static String PushOldDataContext = nameof(PushOldDataContext);
        public static String Serialization = nameof(Serialization);
        public static String Settings = nameof(Settings);
        public static String Sign = nameof(Sign);
        public static String Sync = nameof(Sync);
        public static String TakePhoto = nameof(TakePhoto);
        public static String TakeVideo = nameof(TakeVideo);
        public static String Thread = nameof(Thread);
        /// <summary>
        /// UnhandledException records the spaced text Unhandled Exception rather than its
        /// identifier.
        /// </summary>
        public static String UnhandledException = "Unhandled Exception";
        public static String UnsubscribeAllEvents = nameof(UnsubscribeAllEvents);
        public static String UpsertCalendar = "Upsert calendar";
        public static String Upgrade = nameof(Upgrade);
        public static String WillEnterForeground = nameof(WillEnterForeground);
        public static String WillTerminate = nameof(WillTerminate);
    }
}

/*
 * Central table of navigation route segments and view names. A few entries are full paths built by
 * joining page names with slashes, and three members return view types instead of strings for tab
 * content. The fields mix const and static: const values are copied into calling code at compile
 * time and can appear in attributes or switch cases, while static fields are read at run time and
 * cannot.
 */
using ALTEVO.CALLAREL.Client.Views;
using System;

namespace ALTEVO.CALLAREL.Client.Navigation
{
    /// <summary>
    /// This class contains all the constant string in use for Page Navigation
    /// </summary>
    public static class NavigationConstants
    {
        /// <summary>
        /// Shared segment reused by Root, LoginPageUri, UpgradePageUri and DbResetHandlePageUri,
        /// and through Root by the two home paths, so changing this value changes all of them
        /// together.
        /// </summary>
        public const string NavigationPage = "BaseNavigationPage";
        /// <summary>
        /// Evaluates to "/MainPage/BaseNavigationPage"; the compiler joins constant strings, so the
        /// result is itself a constant.
        /// </summary>
        public const string Root = "/MainPage/" + NavigationPage;
        /// <summary>
        /// Builds on Root to give "/MainPage/BaseNavigationPage/HomePage", with the home page as
        /// the last segment after the navigation page.
        /// </summary>
        public const string RootHomePageUri = Root + "/HomePage";
        /// <summary>
        /// Extends the home path by one segment, giving
        /// "/MainPage/BaseNavigationPage/HomePage/SettingsPage", so the settings page follows the
        /// home page in that path.
        /// </summary>
        public const string RootSettingsPageUri = RootHomePageUri + "/SettingsPage"; 
        /// <summary>
        /// Bare segment with no slashes, unlike RootHomePageUri, so it carries no MainPage or
        /// navigation page prefix.
        /// </summary>
        public const string HomePageUri = "HomePage";
        /// <summary>
        /// These three paths start at the navigation page without the MainPage segment, for example
        /// "/BaseNavigationPage/LoginPage".
        /// </summary>
        public const string LoginPageUri = "/" + NavigationPage + "/LoginPage";
        public const string UpgradePageUri = "/" + NavigationPage + "/UpgradePage";
        public const string DbResetHandlePageUri = "/" + NavigationPage + "/DbResetHandlePage";
        public const string MyTaskListPage = "MyTaskListPage";
        public const string AssistantTaskListPage = "AssistantTaskListPage";
        public const string StockListPage = "StockListPage";
        public const string ActualStockListPage = "ActualStockListPage";
        public const string ContactListPage = "ContactListPage";
        public const string ProtocolTemplateListPage = "ProtocolTemplateListPage";

        public const string ProtocolSignatureTemplateListPage = "ProtocolSignatureTemplateListPage";

        public const string EmailParamsPage = "EmailParamsPage";
        /// <summary>
        /// The tab entries return Type objects instead of names; each is a read-only property whose
        /// getter evaluates typeof on every access, which yields the same Type instance each time.
        /// </summary>
        public static Type TabMyTaskProtocols { get { return typeof(ProtocolListContentView); } }
        public static Type TabMyTaskMaterial { get { return typeof(MaterialListContentView); } }
        public static Type TabMyTaskWorkingTimes { get { return typeof(WorkingTimeListContentView); } }
        public const string MyTaskTabbedPage = "MyTaskTabbedPage";
        public const string MyTaskDetailPage = "MyTaskDetailPage";
        public const string AssistantTaskTabbedPage = "AssistantTaskTabbedPage";
        public const string CommunicationPage = "CommunicationPage";
        public const string ArticlesListPage = "ArticlesListPage";
        public const string ArticleEditPage = "ArticleEditPage";
        public const string CopyWorkingTimePage = "CopyWorkingTimePage";
        public const string TransferWorkingTimePage = "TransferWorkingTimePage";
        public const string AttachmentListPage = "AttachmentListPage";
        public const string ServiceRequestAttachmentListPage = "ServiceRequestAttachmentListPage";
        public const string ActivityAttachmentListPage = "ActivityAttachmentListPage";
        public const string SystemAttachmentListPage = "SystemAttachmentListPage";
        public const string OrderProtocolsListPage = "OrderProtocolsListPage";
        public const string ServiceSystemListPage = "ServiceSystemListPage";
        public const string SystemDetailPage = "SystemDetailPage";

        public const string WorkingTimeEditPage = "WorkingTimeEditPage";
        public const string CopySingleWorkingTimePage = "CopySingleWorkingTimePage";
        public const string ExpenseListPage = "ExpenseListPage";
        public const string ExpenseEditPage = "ExpenseEditPage";
        public const string AttachmentEditPage = "AttachmentEditPage";
        public const string MaterialEditPage = "MaterialEditPage";
        public const string ServiceCodeEditPage = "ServiceCodeEditPage";
        public const string CheckListRotatorPage = "CheckListRotatorPage";
        public const string ContactDetailPage = "ContactDetailPage";
        public const string ImageEditorPage = "ImageEditorPage";
        /// <summary>
        /// The value "SignaturePadPage" differs from the field name, so anything matching pages by
        /// text must use the value, not the name.
        /// </summary>
        public const string SignaturePage = "SignaturePadPage";
        public const string CodeScanPage = "CodeScanPage";
        /// <summary>
        /// Popup names carry a "View" suffix in their values and are static fields rather than
        /// constants, so their values are read at run time.
        /// </summary>
        public static string ContactPopup = "ContactPopupView";
        public static string EditorPopup = "EditorPopupView";
        public static string SortPopup = "SortPopupView";
        public static string MenuPopupView = "MenuPopupView";
        public static string RejectTaskPopup = "RejectTaskPopupView";
        public static string ToastPopup = "ToastPopupView";
        public static string SelectWarehousePopup = "SelectWarehousePopupView";
        public const string AboutPage = "AboutPage";
        public const string VersionHistoryPage = "VersionHistoryPage";
        /// <summary>
        /// The value is "InfoTabbedPage", not the field name.
        /// </summary>
        public const string InfoPage = "InfoTabbedPage";
        public const string NotePage = "NotePage";

        public const string TestUIPage = "TestUIPage";
        public const string MockDocumentPage = "MockDocumentPage";

        public const string TestPageUri = "TestPage";
        public const string TestResultPageUri = "TestResultPage";

        public static string SearchCustomerPopup = "SearchCustomerPopupView";
        public static string SearchCustomerPage = "SearchCustomerPage";

        public static string SearchReferenceOrderPopup = "SearchReferenceOrderPopupView";
        public static string SearchReferenceOrderPage = "SearchReferenceOrderPage";

        public static string SearchServiceSystemPopup = "SearchServiceSystemPopupView";
        public static string SearchServiceSystemPage = "SearchServiceSystemPage";

        public static string SearchContactPage = "SearchContactPage";
        public const string ContactSelectionPage = "ContactSelectionPage";

        /// <summary>
        /// The value is "LoadServiceSystemPage", which does not match the field name.
        /// </summary>
        public static string SearchServiceSystem = "LoadServiceSystemPage";
        public static string LoadCustomersPage = "LoadCustomersPage";

        /// <summary>
        /// The string value is spelled "UnplannedTaskEditPage", differently from the field name.
        /// </summary>
        public const string UnaplannedTaskEditPage = "UnplannedTaskEditPage";

        /// <summary>
        /// The value is "AttendanceHubPage", not the field name.
        /// </summary>
        public const string Attendance = "AttendanceHubPage";
        public const string TimeTracking = "TimeTrackingPage";
        public const string TimeTrackingListPage = "TimeTrackingListPage";

        /// <summary>
        /// Dialog names also end in "View" in their values, like the popup names above.
        /// </summary>
        public static string MsgDialog = "MsgDialogView";
        public static string Prompt = "PromptView";
        public static string SaveFileDialog = "SaveFileDialogView";
        public static string MyTaskFilterPage = "MyTaskFilterPage";
        public static string AssistantFilterPage = "AssistantTaskFilterPage";
        public static string ServiceRequestFilterPage = "ServiceRequestFilterPage";
        public static string WorkingTimeFilterPage = "WorkingTimeFilterPage";
        public static string VacationFilterPage = "VacationFilterPage";
        public static string StockListFilterPage = "StockListFilterPage";
        public static string ActualStockListFilterPage = "ActualStockListFilterPage";

        /// <summary>
        /// The vacation list and edit pages are constants, while VacationFilterPage above is a
        /// static field.
        /// </summary>
        public const string VacationListPage = "VacationListPage";
        public const string VacationEditPage = "VacationEditPage";

        public static string CalendarEditPage = "CalendarEditPage";
        public static string CalendarListPage = "CalendarListPage";
        public static string CalendarEventPage = "CalendarEventPage";
        public const string VersionCheckPage = "VersionCheckPage";
        public const string ProtocolGenerationSetupPage = "ProtocolGenerationSetupPage";
        /// <summary>
        /// Same text as the last segment of RootSettingsPageUri, but the two are separate fields,
        /// so changing one does not change the other.
        /// </summary>
        public static string SettingsPage = "SettingsPage";
        public static string SettingsProtocolPage = "SettingsProtocolPage";
        public static string SettingsEmailTemplatePage = "SettingsEmailTemplatePage";
        public static string SettingsTabsPage = "SettingsTabsPage";
        public static string SettingsMediaPage = "SettingsMediaPage";
        public static string SettingsStocklistPage = "SettingsStocklistPage";
        public static string SettingsCalendarPage = "SettingsCalendarPage";
        public static string SettingsCalendarMyTasksPage = "SettingsCalendarMyTasksPage";
        public static string SettingsCalendarVacationsPage = "SettingsCalendarVacationsPage";
        public static string SettingsMenuPage = "SettingsMenuPage";
        public static string SettingsGeneralPage = "SettingsGeneralPage";
        public static string SettingsSyncPage = "SettingsSyncPage";
        public static string SettingsAttachmentPage = "SettingsAttachmentPage";
        public static string SettingsWorkingTimePage = "SettingsWorkingTimePage";
        public static string SettingsMaterialPage = "SettingsMaterialPage";
        public static string SettingsLoggingPage = "SettingsLoggingPage";
        public static string SettingsVisualPage = "SettingsVisualPage";
        public static string SettingsServiceRequestPage = "SettingsServiceRequestPage";

        public const string ActivityEditPage = "ActivityEditPage";
        public const string ActivityListPage = "ActivityListPage";

        public const string ProtocolMergeSetupPage = "ProtocolMergeSetupPage";
        public const string ServiceRequestListPage = "ServiceRequestListPage";
        public const string ServiceRequestEditPage = "ServiceRequestEditPage";
    }
}

using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// The first member, MainPageMenuGroup, is the zero value and therefore the default.
    /// </summary>
    public enum MenuGroup
    {
        /// <summary>
        /// Site with this gorup is contains all <seealso cref="MainPageMenuItems"/>
        /// </summary>
        [Description("MenuGroup_MainPageMenuGroup")]
        MainPageMenuGroup,
        /// <summary>
        /// Site with this gorup is contains all <seealso cref="MainPageShortcutMenuItems"/>
        /// </summary>
        [Description("MenuGroup_HomePageMenuGroup")]
        HomePageMenuGroup,
        /// <summary>
        /// Site with this group contains all <seealso cref="MyTaskToolbarMenuItems"/>
        /// </summary>
        [Description("MenuGroup_MyTaskToolbarMenuGroup")]
        MyTaskToolbarMenuGroup,
        /// <summary>
        /// Site with this gorup is contains all <seealso cref="CommunicationMenuItems"/>
        /// </summary>
        [Description("MenuGroup_CommunicationPageMenuGroup")]
        CommunicationPageMenuGroup,
        /// <summary>
        /// Site with this gorup is contains all <seealso cref="AttendancePageMenuItems"/>
        /// </summary>
        [Description("MenuGroup_AttendancePageMenuGroup")]
        AttendancePageMenuGroup
    }
}

using System.Globalization;
using System.Resources;

namespace VELSANIA.Core.Resources.Strings
{
    /// <summary>The app's own texts, from Strings.resx.</summary>
    public class Strings
    {
        private static readonly ResourceManager sResourceManager = new ResourceManager(typeof(Strings));

        public static CultureInfo Culture { get; set; }

        public static string ApiCallTimeOut => sResourceManager.GetString("ApiCallTimeOut", Culture);
        public static string App_Connected => sResourceManager.GetString("App_Connected", Culture);
        public static string App_Dialog_Cancel => sResourceManager.GetString("App_Dialog_Cancel", Culture);
        public static string App_Dialog_Close => sResourceManager.GetString("App_Dialog_Close", Culture);
        public static string App_Dialog_Error_Title => sResourceManager.GetString("App_Dialog_Error_Title", Culture);
        public static string App_Dialog_InvalidPassword => sResourceManager.GetString("App_Dialog_InvalidPassword", Culture);
        public static string App_Dialog_No => sResourceManager.GetString("App_Dialog_No", Culture);
        public static string App_Dialog_Ok => sResourceManager.GetString("App_Dialog_Ok", Culture);
        public static string App_Dialog_Warning_Title => sResourceManager.GetString("App_Dialog_Warning_Title", Culture);
        public static string App_Dialog_Yes => sResourceManager.GetString("App_Dialog_Yes", Culture);
        public static string App_Disconnected => sResourceManager.GetString("App_Disconnected", Culture);
        public static string App_Exit_Confirmation => sResourceManager.GetString("App_Exit_Confirmation", Culture);
        public static string App_Next => sResourceManager.GetString("App_Next", Culture);
        public static string App_Previous => sResourceManager.GetString("App_Previous", Culture);
        public static string BD_AppName => sResourceManager.GetString("BD_AppName", Culture);
        public static string Connection_NotAuthorized => sResourceManager.GetString("Connection_NotAuthorized", Culture);
        public static string DateInputDialog_Day => sResourceManager.GetString("DateInputDialog_Day", Culture);
        public static string DeviceAuthorization_NotAuthorized => sResourceManager.GetString("DeviceAuthorization_NotAuthorized", Culture);
        public static string DeviceAuthorization_PendingAuthorization => sResourceManager.GetString("DeviceAuthorization_PendingAuthorization", Culture);
        public static string Error_ConnectionError => sResourceManager.GetString("Error_ConnectionError", Culture);
        public static string General_Menu_Save => sResourceManager.GetString("General_Menu_Save", Culture);
        public static string General_Some_Feature_Disable => sResourceManager.GetString("General_Some_Feature_Disable", Culture);
        public static string LeftMenu_Header_Menu => sResourceManager.GetString("LeftMenu_Header_Menu", Culture);
        public static string Locale => sResourceManager.GetString("Locale", Culture);
        public static string Login_ConnectionFail_ConnectionNotFound => sResourceManager.GetString("Login_ConnectionFail_ConnectionNotFound", Culture);
        public static string Login_ConnectionFail_ConnectionTimeoutNew => sResourceManager.GetString("Login_ConnectionFail_ConnectionTimeoutNew", Culture);
        public static string Login_ConnectionFail_E0UnknownError => sResourceManager.GetString("Login_ConnectionFail_E0UnknownError", Culture);
        public static string Login_ConnectionFail_InvalidServer => sResourceManager.GetString("Login_ConnectionFail_InvalidServer", Culture);
        public static string Login_ConnectionFail_InvalidSystemAddress => sResourceManager.GetString("Login_ConnectionFail_InvalidSystemAddress", Culture);
        public static string Login_Lbl_ConnectionError => sResourceManager.GetString("Login_Lbl_ConnectionError", Culture);
        public static string Login_NotSupportedVersion => sResourceManager.GetString("Login_NotSupportedVersion", Culture);
        public static string MELVORIO_AppName => sResourceManager.GetString("MELVORIO_AppName", Culture);
        public static string NumericInput_InvalidInput => sResourceManager.GetString("NumericInput_InvalidInput", Culture);
        public static string PasswordInput_Btn_Cancel => sResourceManager.GetString("PasswordInput_Btn_Cancel", Culture);
        public static string PasswordInput_Btn_Ok => sResourceManager.GetString("PasswordInput_Btn_Ok", Culture);
        public static string PasswordInput_Title => sResourceManager.GetString("PasswordInput_Title", Culture);
        public static string PasswordInput_Txt_Hint => sResourceManager.GetString("PasswordInput_Txt_Hint", Culture);
        public static string Permission_NotNow => sResourceManager.GetString("Permission_NotNow", Culture);
        public static string Permission_Settings => sResourceManager.GetString("Permission_Settings", Culture);
        public static string Permission_Title => sResourceManager.GetString("Permission_Title", Culture);
        public static string ProfileEditor_CameraMessage1 => sResourceManager.GetString("ProfileEditor_CameraMessage1", Culture);
        public static string ProfileEditor_CameraMessage2 => sResourceManager.GetString("ProfileEditor_CameraMessage2", Culture);
        public static string ProfileEditor_CameraPermission => sResourceManager.GetString("ProfileEditor_CameraPermission", Culture);
        public static string ProfileEditor_Lbl_Address => sResourceManager.GetString("ProfileEditor_Lbl_Address", Culture);
        public static string ProfileEditor_Lbl_AddressHint => sResourceManager.GetString("ProfileEditor_Lbl_AddressHint", Culture);
        public static string ProfileEditor_Lbl_DisplayName => sResourceManager.GetString("ProfileEditor_Lbl_DisplayName", Culture);
        public static string ProfileEditor_Lbl_DisplayNameHint => sResourceManager.GetString("ProfileEditor_Lbl_DisplayNameHint", Culture);
        public static string ProfileEditor_Lbl_Option => sResourceManager.GetString("ProfileEditor_Lbl_Option", Culture);
        public static string ProfileEditor_Lbl_Password => sResourceManager.GetString("ProfileEditor_Lbl_Password", Culture);
        public static string ProfileEditor_Lbl_Profile => sResourceManager.GetString("ProfileEditor_Lbl_Profile", Culture);
        public static string ProfileEditor_Lbl_SaveAuthentication => sResourceManager.GetString("ProfileEditor_Lbl_SaveAuthentication", Culture);
        public static string ProfileEditor_Lbl_Username => sResourceManager.GetString("ProfileEditor_Lbl_Username", Culture);
        public static string ProfileEditor_QrTitle => sResourceManager.GetString("ProfileEditor_QrTitle", Culture);
        public static string ProfileEditor_Toast_Save => sResourceManager.GetString("ProfileEditor_Toast_Save", Culture);
        public static string ProfileSelector_Delete_Confirmation => sResourceManager.GetString("ProfileSelector_Delete_Confirmation", Culture);
        public static string ProfileSelector_Error_MaxProfile => sResourceManager.GetString("ProfileSelector_Error_MaxProfile", Culture);
        public static string ProfileSelector_Lbl_NoProfiles => sResourceManager.GetString("ProfileSelector_Lbl_NoProfiles", Culture);
        public static string ProfileSelector_Menu_Add => sResourceManager.GetString("ProfileSelector_Menu_Add", Culture);
        public static string ProfileSelector_NoProfile_Help1 => sResourceManager.GetString("ProfileSelector_NoProfile_Help1", Culture);
        public static string ProfileSelector_NoProfile_Help2 => sResourceManager.GetString("ProfileSelector_NoProfile_Help2", Culture);
        public static string ProfileSelector_NoProfile_Help3 => sResourceManager.GetString("ProfileSelector_NoProfile_Help3", Culture);
        public static string ProfileSelector_NoProfile_Help4 => sResourceManager.GetString("ProfileSelector_NoProfile_Help4", Culture);
        public static string ProfileSelector_NoProfile_Help_Title => sResourceManager.GetString("ProfileSelector_NoProfile_Help_Title", Culture);
        public static string Profile_Title => sResourceManager.GetString("Profile_Title", Culture);
        public static string RichedObjectDetail_ListErr_Message => sResourceManager.GetString("RichedObjectDetail_ListErr_Message", Culture);
        public static string RichedObjectDetail_ParsingError => sResourceManager.GetString("RichedObjectDetail_ParsingError", Culture);
        public static string RightMenu_Header_Locations => sResourceManager.GetString("RightMenu_Header_Locations", Culture);
        public static string RightMenu_Header_Options => sResourceManager.GetString("RightMenu_Header_Options", Culture);
        public static string RightMenu_KeyInfo_Option_SelectKV => sResourceManager.GetString("RightMenu_KeyInfo_Option_SelectKV", Culture);
        public static string RightMenu_Option_Refresh => sResourceManager.GetString("RightMenu_Option_Refresh", Culture);
        public static string RightMenu_Option_Reset => sResourceManager.GetString("RightMenu_Option_Reset", Culture);
        public static string Setting_AutoLogoutRate_10min => sResourceManager.GetString("Setting_AutoLogoutRate_10min", Culture);
        public static string Setting_AutoLogoutRate_20min => sResourceManager.GetString("Setting_AutoLogoutRate_20min", Culture);
        public static string Setting_AutoLogoutRate_30min => sResourceManager.GetString("Setting_AutoLogoutRate_30min", Culture);
        public static string Setting_AutoLogoutRate_40min => sResourceManager.GetString("Setting_AutoLogoutRate_40min", Culture);
        public static string Setting_AutoLogoutRate_60min => sResourceManager.GetString("Setting_AutoLogoutRate_60min", Culture);
        public static string Setting_AutoLogoutRate_Never => sResourceManager.GetString("Setting_AutoLogoutRate_Never", Culture);
        public static string Setting_PingRate_10secs => sResourceManager.GetString("Setting_PingRate_10secs", Culture);
        public static string Setting_PingRate_120secs => sResourceManager.GetString("Setting_PingRate_120secs", Culture);
        public static string Setting_PingRate_15secs => sResourceManager.GetString("Setting_PingRate_15secs", Culture);
        public static string Setting_PingRate_30secs => sResourceManager.GetString("Setting_PingRate_30secs", Culture);
        public static string Setting_PingRate_5secs => sResourceManager.GetString("Setting_PingRate_5secs", Culture);
        public static string Setting_PingRate_60secs => sResourceManager.GetString("Setting_PingRate_60secs", Culture);
        public static string Setting_RefreshRate_10min => sResourceManager.GetString("Setting_RefreshRate_10min", Culture);
        public static string Setting_RefreshRate_1min => sResourceManager.GetString("Setting_RefreshRate_1min", Culture);
        public static string Setting_RefreshRate_2min => sResourceManager.GetString("Setting_RefreshRate_2min", Culture);
        public static string Setting_RefreshRate_3min => sResourceManager.GetString("Setting_RefreshRate_3min", Culture);
        public static string Setting_RefreshRate_5min => sResourceManager.GetString("Setting_RefreshRate_5min", Culture);
        public static string Setting_RefreshRate_manual => sResourceManager.GetString("Setting_RefreshRate_manual", Culture);
        public static string Setting_ResponseTimeout_120secs => sResourceManager.GetString("Setting_ResponseTimeout_120secs", Culture);
        public static string Setting_ResponseTimeout_20secs => sResourceManager.GetString("Setting_ResponseTimeout_20secs", Culture);
        public static string Setting_ResponseTimeout_30secs => sResourceManager.GetString("Setting_ResponseTimeout_30secs", Culture);
        public static string Setting_ResponseTimeout_40secs => sResourceManager.GetString("Setting_ResponseTimeout_40secs", Culture);
        public static string Setting_ResponseTimeout_60secs => sResourceManager.GetString("Setting_ResponseTimeout_60secs", Culture);
        public static string Setting_ResponseTimeout_90secs => sResourceManager.GetString("Setting_ResponseTimeout_90secs", Culture);
        public static string Wizard_Next => sResourceManager.GetString("Wizard_Next", Culture);
        public static string Wizard_Previous => sResourceManager.GetString("Wizard_Previous", Culture);
        public static string Wizard_Progress => sResourceManager.GetString("Wizard_Progress", Culture);
        public static string login_invalid_url => sResourceManager.GetString("login_invalid_url", Culture);
    }
}

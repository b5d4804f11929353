/*
 * Describes the build of the app. ApplicationInfo holds the enums for app mode, company and
 * product, AppConstants fixes the company and product of this build, and PhoneInfo names the keys
 * for device details.
 */
namespace VELSANIA.Core
{
    public static class ApplicationInfo
    {
        public enum ApplicationModeType
        {
            OperatorApp,
            StageApp,
            DebugApp
        }

        public enum AppCompanyType
        {
            MELVORIO,
            LANVOTIA,
            PelvoZa
        }

        public enum AppProductType
        {
            WA,
            V2,
            Broiler,
            Layer,
            TALMEDOR_OP_CLASSIC,
            DORVEVIK_CLASSIC,
            Handheld,
            Universal,
            HerdView,
            CattleView
        }
    }

    /// <summary>What this build of the app is.</summary>
    public static class AppConstants
    {
        /// <summary>
        /// As const values these are copied into every assembly that reads them, so a change needs
        /// those callers rebuilt too.
        /// </summary>
        public const ApplicationInfo.AppCompanyType COMPANY = ApplicationInfo.AppCompanyType.MELVORIO;

        public const ApplicationInfo.AppProductType PRODUCT_TYPE = ApplicationInfo.AppProductType.Universal;
    }

    /// <summary>The keys of the phone information.</summary>
    public static class PhoneInfo
    {
        public const string APPVERSION = "AppVersion";
        public const string OS = "OS";
        public const string OSVERSION = "OSVersion";
        public const string MANUFACTURER = "Manufacturer";
        public const string MODEL = "Model";
        public const string DEVICEID = "DeviceId";
    }
}

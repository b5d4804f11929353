using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.Content;
using System.Linq;

namespace VELSANIA.UI.Permissions.Util
{
    /// <summary>
    /// This is Permission utilities.
    /// </summary>
    public abstract class PermissionUtil
    {
        /// <summary>
        /// Verify all the permissions are granted.
        /// </summary>
        /// <param name="grantResults">Grant results of current permissions.</param>
        /// <returns>true if all the permissions are granted, else false.</returns>
        public static bool VerifyPermissions(Permission[] grantResults)
        {
            // An empty result array counts as not granted, since a cancelled request can report no
            // results.
            if (grantResults.Length < 1)
            {
                return false;
            }
            foreach (var result in grantResults)
            {
                if (result != Permission.Granted)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if app has all permissions.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="permissions">Required permissions.</param>
        /// <param name="granted">An array that show permissions grant in input required permissions have corresponding.</param>
        /// <returns>true if all permissions are granted, else return false.</returns>
        public static bool IsAllPermissionGranted(Context context, string[] permissions, out bool[] granted)
        {
            // Returns true only when every entry in granted is true; an empty permissions array
            // returns true with an empty granted array.
            bool allGrant = true;
            granted = new bool[permissions.Length];

            // M未満の場合は認可なしで利用可能
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                // Below API 23 (M) permissions are granted at install time, so every entry is
                // reported granted without checking.
                granted = Enumerable.Repeat(true, permissions.Length).ToArray();
                allGrant = true;
            } else
            {
                // Check permissions if M or later
                for (int i = 0; i < permissions.Length; i++)
                {
                    string permission = permissions[i];
                    // Every permission is checked, without stopping at the first denial, so
                    // granted holds a result for each index of permissions.
                    granted[i] = (ContextCompat.CheckSelfPermission(context, permission) == Permission.Granted);
                    allGrant &= granted[i];
                }
            }

            return allGrant;
        }
    }
}

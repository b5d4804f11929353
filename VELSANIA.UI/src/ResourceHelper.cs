/*
 * Changes the app's language at runtime from a tag such as "de" or "de-AT" and passes the same
 * string on to CoreManager.
 */
using System;

using Android.Content;
using Android.Content.Res;

using Common.Util;

using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Resources.Strings;

using Java.Util;

namespace VELSANIA.UI
{
	/// <summary>	
	/// Resource helper.
	/// </summary>
	public static class ResourceHelper
	{
		public static void UpdateLocale(Context context, string localeString)
		{
            // "de-AT" becomes Locale("de", "AT") and "de" becomes Locale("de"). For "zh-Hans-CN"
            // only the first two parts are used, giving language "zh" and country "Hans".
            string[] splitLocaleString = localeString.Split('-');
            Locale locale = null;
            if (splitLocaleString.Length > 1)
            {
                locale = new Locale(splitLocaleString[0], splitLocaleString[1]);
            }
            else
            {
                locale = new Locale(localeString);
            }
			// Locale.Default is process-wide, so locale-sensitive formatting everywhere in the app
			// follows this change.
			Locale.Default = locale;
			Configuration config = context.Resources.Configuration;
			config.SetLocale(locale);
			context.CreateConfigurationContext(config);
            CoreManager.Instance.UpdateLocale(localeString);
		}
	}
}

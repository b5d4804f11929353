using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Settings
{
	/// <summary>
	/// Utility class that provides the refresh, ping, response timeout and auto logout rates for the dropdown lists.
	/// </summary>
	public static class UISettingsHelper
	{
		#region Member Variables
		
		/// <summary>
		/// Application context
		/// </summary>
		private static Context sContext;

		/// <summary>
		/// List of refresh rates text
		/// </summary>
		private static Dictionary<int, string> sRefreshRates;

		/// <summary>
		/// List of ping rates text
		/// </summary>
		private static Dictionary<int, string> sPingRates;
		
		/// <summary>
		/// List of response timeouts text
		/// </summary>
		private static Dictionary<int, string> sResponseTimeouts;
		
		/// <summary>
		/// List of auto logout rates text
		/// </summary>
		private static Dictionary<int, string> sAutoLogoutRates;
		
		#endregion
		

		#region Constant Variables
		
		/// <summary>
		/// Default refresh rate is 1 min.
		/// </summary>
		private const int DEFAULT_REFRESH_RATE = 60000;
		
		/// <summary>
		/// Default ping rate is 10 secs.
		/// </summary>
		private const int DEFAULT_PING_RATE = 10000;
		
		/// <summary>
		/// Default response timeout is 2mins.
		/// </summary>
		private const int DEFAULT_RESPONSE_TIMEOUT = 120000;
		
		/// <summary>
		/// Default autologout rate is Never.
		/// </summary>
		private const int DEFAULT_AUTOLOGOUT_RATE = -1;
		
		#endregion
		
		
		/// <summary>
		/// Initializes the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Initialize(Context context)
		{
			sContext = context;
			
			InitializeRefreshRates();
			InitializePingRates();
			InitializeResponseTimeouts();
			InitializeAutoLogoutRates();
		}


		/// <summary>
		/// Initialize the refresh rate dictionary object with their respective display texts. 
		/// Default refresh rate is 1 min, after 2 min, 3 mins, 5 mins, 10 mins & manual.
		/// </summary>
		private static void InitializeRefreshRates()
		{
			// Each rate dictionary is rebuilt whenever Initialize runs. Dropdown positions are
			// taken from the order in which keys are added, so that insertion order is the order
			// shown in the list.
			sRefreshRates = new Dictionary<int, string>();
			
			sRefreshRates.Add(DEFAULT_REFRESH_RATE, 
				VELSANIA.Core.Resources.Strings.Strings.Setting_RefreshRate_1min);
			// DEFAULT_RESPONSE_TIMEOUT is used here only for its value, 120000 ms, which is the 2
			// minute option. Changing the default timeout would also change this refresh entry.
			sRefreshRates.Add(DEFAULT_RESPONSE_TIMEOUT, 
				VELSANIA.Core.Resources.Strings.Strings.Setting_RefreshRate_2min);
			sRefreshRates.Add(180000, 
				VELSANIA.Core.Resources.Strings.Strings.Setting_RefreshRate_3min);
			sRefreshRates.Add(300000, 
				VELSANIA.Core.Resources.Strings.Strings.Setting_RefreshRate_5min);
			sRefreshRates.Add(600000, 
				VELSANIA.Core.Resources.Strings.Strings.Setting_RefreshRate_10min);
			// A key of 0 stands for manual refresh. It is added last, so it appears last in the
			// dropdown.
			sRefreshRates.Add(0,
				VELSANIA.Core.Resources.Strings.Strings.Setting_RefreshRate_manual);
		} // InitializeRefreshRates


		/// <summary>
		/// Gets the refresh rate text.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static string GetRefreshRateText(int miliseconds)
		{
			// The indexer throws KeyNotFoundException for any value that is not one of the keys
			// above. Callers must pass a listed value or use the position lookup, which falls back
			// to the default.
			return sRefreshRates[miliseconds];
		} // GetRefreshRateText


		/// <summary>
		/// Gets the position of the refresh rate text at the dropdown.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static int GetRefreshRatePosition(int miliseconds)
		{
			// A stored value that is no longer offered falls back to the 1 minute entry, so the
			// dropdown always gets a valid index and never -1.
			if (!sRefreshRates.ContainsKey(miliseconds))
			{	// set the refresh rate to 1 min as default
				miliseconds = DEFAULT_REFRESH_RATE;
			}
			
			// The position comes from the key enumeration order. For example, 300000 gives index 3
			// because it was the fourth key added.
			return sRefreshRates.Keys.ToList().IndexOf(miliseconds);
		} // GetRefreshRatePosition


		/// <summary>
		/// Gets the refresh rate display texts.
		/// </summary>
		/// <returns></returns>
		public static string[] GetRefreshRateDisplayTexts()
		{
			return sRefreshRates.Values.ToArray();
		} // GetRefreshRateDisplayTexts


		/// <summary>
		/// Gets the refresh rate value based on the given position at the dropdown list.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns></returns>
		public static int GetRefreshRateValue(int position)
		{
			// A position past the end returns the default instead of throwing. A negative position
			// passes this check and makes ElementAt throw.
			if (sRefreshRates.Keys.Count > position)
			{
				return sRefreshRates.Keys.ToList().ElementAt(position);
			}
			else
			{ 
				return DEFAULT_REFRESH_RATE;
			}
		} // GetRefreshRateValue


		/// <summary>
		/// Initialize the ping rate dictionary object with their respective display texts. 
		/// Default PIng rate is 10 secs, after 5, 15, 30, 60 & 120 secs.
		/// </summary>
		private static void InitializePingRates()
		{
			sPingRates = new Dictionary<int, string>();
			
			sPingRates.Add(5000, VELSANIA.Core.Resources.Strings.Strings.Setting_PingRate_5secs);
			// The default, 10 s, sits at index 1 because the 5 s option is added before it.
			sPingRates.Add(DEFAULT_PING_RATE, VELSANIA.Core.Resources.Strings.Strings.Setting_PingRate_10secs);
			sPingRates.Add(15000, VELSANIA.Core.Resources.Strings.Strings.Setting_PingRate_15secs);
			sPingRates.Add(30000, VELSANIA.Core.Resources.Strings.Strings.Setting_PingRate_30secs);
			// DEFAULT_REFRESH_RATE and DEFAULT_RESPONSE_TIMEOUT are reused here for their
			// millisecond values, 60000 and 120000. Changing either constant changes these ping
			// options and can create a duplicate key, which makes Add throw.
			sPingRates.Add(DEFAULT_REFRESH_RATE, VELSANIA.Core.Resources.Strings.Strings.Setting_PingRate_60secs);
			sPingRates.Add(DEFAULT_RESPONSE_TIMEOUT, VELSANIA.Core.Resources.Strings.Strings.Setting_PingRate_120secs);
		} // InitializePingRates


		/// <summary>
		/// Gets the ping rate text.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static string GetPingRateText(int miliseconds)
		{
			return sPingRates[miliseconds];
		} // GetPingRateText


		/// <summary>
		/// Gets the position of the ping rate text at the dropdown.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static int GetPingRatePosition(int miliseconds)
		{
			if (!sPingRates.ContainsKey(miliseconds))
			{	// set the ping rate to 10 secs as default
				miliseconds = DEFAULT_PING_RATE;
			}
			
			return sPingRates.Keys.ToList().IndexOf(miliseconds);
		} // GetPingRatePosition


		/// <summary>
		/// Gets the ping rate display texts.
		/// </summary>
		/// <returns></returns>
		public static string[] GetPingRateDisplayTexts()
		{
			return sPingRates.Values.ToArray();
		} // GetPingRateDisplayTexts


		/// <summary>
		/// Gets the ping rate value based on the given position at the dropdown list.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns></returns>
		public static int GetPingRateValue(int position)
		{
			// Same bounds rule as the refresh lookup: an index at or past the count returns the 10
			// s default, and a negative index throws.
			if (sPingRates.Keys.Count > position)
			{
				return sPingRates.Keys.ToList().ElementAt(position);
			}
			else
			{ 
				return DEFAULT_PING_RATE;
			}
		} // GetPingRateValue


		/// <summary>
		/// Initialize the response timeout dictionary object with their respective display texts. 
		/// Default response timeout is 2 mins, after 20, 30, 40, 60, 90 & 120 secs.
		/// </summary>
		private static void InitializeResponseTimeouts()
		{
			sResponseTimeouts = new Dictionary<int, string>();
			
			sResponseTimeouts.Add(20000, VELSANIA.Core.Resources.Strings.Strings.Setting_ResponseTimeout_20secs);
			sResponseTimeouts.Add(30000, VELSANIA.Core.Resources.Strings.Strings.Setting_ResponseTimeout_30secs);
			sResponseTimeouts.Add(40000, VELSANIA.Core.Resources.Strings.Strings.Setting_ResponseTimeout_40secs);
			// DEFAULT_REFRESH_RATE is reused for its value of 60000 ms, the 60 s option. The
			// default 120 s timeout is added last, at index 5.
			sResponseTimeouts.Add(DEFAULT_REFRESH_RATE, VELSANIA.Core.Resources.Strings.Strings.Setting_ResponseTimeout_60secs);
			sResponseTimeouts.Add(90000, VELSANIA.Core.Resources.Strings.Strings.Setting_ResponseTimeout_90secs);
			sResponseTimeouts.Add(DEFAULT_RESPONSE_TIMEOUT, VELSANIA.Core.Resources.Strings.Strings.Setting_ResponseTimeout_120secs);
		} // InitializeResponseTimeouts


		/// <summary>
		/// Gets the response timeout text.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static string GetResponseTimeoutText(int miliseconds)
		{
			return sResponseTimeouts[miliseconds];
		} // GetResponseTimeoutText


		/// <summary>
		/// Gets the position of the response timeout text at the dropdown.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static int GetResponseTimeoutPosition(int miliseconds)
		{
			if (!sResponseTimeouts.ContainsKey(miliseconds))
			{	// set the response timeout to 2 mins as default
				miliseconds = DEFAULT_RESPONSE_TIMEOUT;
			}
			
			return sResponseTimeouts.Keys.ToList().IndexOf(miliseconds);
		} // GetResponseTimeoutPosition


		/// <summary>
		/// Gets the response timeout display texts.
		/// </summary>
		/// <returns></returns>
		public static string[] GetResponseTimeoutDisplayTexts()
		{
			return sResponseTimeouts.Values.ToArray();
		} // GetResponseTimeoutDisplayTexts


		/// <summary>
		/// Gets the response timeout value based on the given position at the dropdown list.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns></returns>
		public static int GetResponseTimeoutValue(int position)
		{
			if (sResponseTimeouts.Keys.Count > position)
			{
				return sResponseTimeouts.Keys.ToList().ElementAt(position);
			}
			else
			{ 
				return DEFAULT_RESPONSE_TIMEOUT;
			}
		} // GetResponseTimeoutValue


		/// <summary>
		/// Initialize the auto logout rate dictionary object with their respective display texts. 
		/// Default auto logout rate is Never, after 10 mins, 20 mins, 30 mins, 40 mins & 60 mins.
		/// </summary>
		private static void InitializeAutoLogoutRates()
		{
			sAutoLogoutRates = new Dictionary<int, string>();
			
			// The values are in milliseconds, for example 600000 = 10 × 60 × 1000.
			sAutoLogoutRates.Add(600000, VELSANIA.Core.Resources.Strings.Strings.Setting_AutoLogoutRate_10min);
			sAutoLogoutRates.Add(1200000, VELSANIA.Core.Resources.Strings.Strings.Setting_AutoLogoutRate_20min);
			sAutoLogoutRates.Add(1800000, VELSANIA.Core.Resources.Strings.Strings.Setting_AutoLogoutRate_30min);
			sAutoLogoutRates.Add(2400000, VELSANIA.Core.Resources.Strings.Strings.Setting_AutoLogoutRate_40min);
			sAutoLogoutRates.Add(3600000, VELSANIA.Core.Resources.Strings.Strings.Setting_AutoLogoutRate_60min);
			// -1 stands for never logging out. It is listed last, after the timed options.
			sAutoLogoutRates.Add(DEFAULT_AUTOLOGOUT_RATE, 
			                     VELSANIA.Core.Resources.Strings.Strings.Setting_AutoLogoutRate_Never);
		} // InitializeAutoLogoutRates


		/// <summary>
		/// Gets the auto logout rate text.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static string GetAutoLogoutRateText(int miliseconds)
		{
			return sAutoLogoutRates[miliseconds];
		} // GetAutoLogoutRateText


		/// <summary>
		/// Gets the position of the auto logout rate text at the dropdown.
		/// </summary>
		/// <param name="miliseconds">The miliseconds.</param>
		/// <returns></returns>
		public static int GetAutoLogoutRatePosition(int miliseconds)
		{
			// Any unknown stored value, including 0, maps to the Never entry at index 5.
			if (!sAutoLogoutRates.ContainsKey(miliseconds))
			{	// set the autologout rate to Never as default
				miliseconds = DEFAULT_AUTOLOGOUT_RATE;
			}
			
			return sAutoLogoutRates.Keys.ToList().IndexOf(miliseconds);
		} // GetAutoLogoutRatePosition


		/// <summary>
		/// Gets the auto logout rate display texts.
		/// </summary>
		/// <returns></returns>
		public static string[] GetAutoLogoutRateDisplayTexts()
		{
			return sAutoLogoutRates.Values.ToArray();
		} // GetAutoLogoutRateDisplayTexts


		/// <summary>
		/// Gets the auto logout rate value based on the given position at the dropdown list.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns></returns>
		public static int GetAutoLogoutRateValue(int position)
		{
			if (sAutoLogoutRates.Keys.Count > position)
			{
				return sAutoLogoutRates.Keys.ToList().ElementAt(position);
			}
			else
			{ 
				return DEFAULT_AUTOLOGOUT_RATE;
			}
		} // GetAutoLogoutRateValue
	} // UISettingsHelper
} // VELSANIA.UI.Main.Settings

/*
 * Serves mock service-access application data from the plugin's static mock JSON, or a single
 * built-in application when that JSON has no applications entry or no items. GetData and GetIds
 * both walk the same list from GetApplicationsData in the same order and number entries from 1, so
 * the ids in GetData's output match GetIds position for position.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Core.Helpers;
using Common.Util;
using VELSANIA.Core.DataProvider;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Mock data provider for service access applications.
    /// </summary>
    public class MockServiceAccessApplicationsDataProvider : BaseMockDataProvider
    {
        public MockServiceAccessApplicationsDataProvider() : base ()
        {
        }

        /// <summary>
        /// Returns JSON text of the form {"items":[...]}, where each entry holds a sequential id
        /// plus the template's name and type; with two templates the ids are "1" and "2".
        /// </summary>
        public string GetData()
        {
            List<JToken> dataTokens = GetApplicationsData();
            JArray arrayToken = new JArray();
            int indexApp = 0;
            foreach (JToken dataToken in dataTokens)
            {
                // Incremented before use, so numbering starts at 1 rather than 0.
                indexApp++;
                var application = GenerateApplication(dataToken, indexApp);
                arrayToken.Add(application);
            }
            JObject result = new JObject();
            result.Add("items", arrayToken);
            return result.ToString();
        }

        /// <summary>
        /// Returns only the ids "1" through n for n templates, with no name or type, matching the
        /// ids GetData assigns.
        /// </summary>
        public List<string> GetIds()
        {
            List<JToken> dataTokens = GetApplicationsData();
            List<string> result = new List<string>();
            int indexApp = 0;
            foreach (JToken dataToken in dataTokens)
            {
                indexApp++;
                result.Add(indexApp.ToString());
            }
            return result;

        }

        /// <summary>
        /// Get the applications from json file.
        /// </summary>
        /// <returns>List of JToken</returns>
        private List<JToken> GetApplicationsData()
        {
            // Looks up the "applications" static values under the plugin's mock data folder; a
            // missing token or a missing "items" child both fall back to the default list instead
            // of failing.
            JToken static_values = new MockDataJsonReader().GetStaticValuesToken("Plugins/ServiceAccess", "applications");
            if (static_values == null)
            {
                D.LogW("Failed to get static values token: " + "applications");
                return GetDefaultApplications();
            }

            JToken items = static_values.SelectToken("items");
            if (items == null)
            {
                D.LogW("Failed to get static values items token");
                return GetDefaultApplications();
            }
            List<JToken> resultTokens = new List<JToken>();
            // Each child of "items" becomes one application template, kept in file order.
            foreach (JToken jData in items)
            {
                resultTokens.Add(jData);
            }

            return resultTokens;
        }

        /// <summary>
        /// If no values from JSON file, return default.
        /// </summary>
        /// <returns>List of JToken</returns>
        private List<JToken> GetDefaultApplications()
        {
            List<JToken> resultTokens = new List<JToken>();

            // The fallback holds exactly one application, so GetIds then returns just "1".
            JObject default_application = new JObject();
            default_application.Add("name", "DOL 2400 Demo AlarmUnit");
            default_application.Add("type", "AlarmUnit");
			resultTokens.Add(default_application);

            return resultTokens;
        }

        /// <summary>
        /// Generates the application.
        /// </summary>
        /// <returns>The application.</returns>
        /// <param name="jTemplate">J template.</param>
        private JToken GenerateApplication(JToken jTemplate, int id)
        {
            // Missing name or type fields become empty strings; any exception is logged and the
            // method returns null instead of propagating it.
            try
            {
                JObject application = new JObject();
                application.Add("id", id.ToString());
                application.Add("name", jTemplate.GetTokenString("name", ""));
                application.Add("type", jTemplate.GetTokenString("type", ""));
                return application;
            }
            catch (Exception ex)
            {
                D.LogW("Failed to generate application: " + ex.ToString());
            }
            return null;
        }
    }
}

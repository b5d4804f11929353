using System;
using System.IO;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Mock
{
    /// <summary>Where the demo mode's data files are.</summary>
    public static class MockDataManager
    {
        public static string GetMockDataPath()
        {
            return CoreManager.Instance.MockDataPath;
        }
    }

    public static class MockDataJson
    {
        /// <summary>The folder of a plugin's demo data that holds its fixed values.</summary>
        public const string MOCK_STATIC_VALUES_PATH = "StaticValues";
    }

    /// <summary>Reads the demo data files, {plugin folder}/StaticValues/{name}.json.</summary>
    public class MockDataJsonReader
    {
        /// <summary>The file's JSON, or null when there is no such file.</summary>
        public JToken GetStaticValuesToken(string pluginFolder, string name)
        {
            var path = Path.Combine(MockDataManager.GetMockDataPath(), pluginFolder, MockDataJson.MOCK_STATIC_VALUES_PATH, name + ".json");
            return File.Exists(path) ? JToken.Parse(File.ReadAllText(path)) : null;
        }
    }

    /// <summary>The base of the classes that answer demo-mode requests from the data files.</summary>
    public abstract class BaseMockDataProvider
    {
        protected BaseMockDataProvider()
        {
        }
    }

    /// <summary>A response made in the app rather than received.</summary>
    public class NullHttpResponse : WaHttpResponse
    {
        public NullHttpResponse(string content) : base(content)
        {
        }
    }
}

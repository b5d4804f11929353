/*
 * Turns a camera-list JSON response into CamerasCacheTable rows, through one shared parser
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser
{
    /// <summary>Reads the camera list: an array of {location, name, description, uri}.</summary>
    public class CameraDataParser : BaseDataParser
    {
        public static CameraDataParser Instance { get; } = new CameraDataParser();

        public List<CamerasCacheTable> ParseCameras(WaHttpResponse response)
        {
            // One row per array element. Each field is passed an empty string as the default, so a
            // missing field gives an empty string.
            return response.ParseAsJsArray().Select(jt => new CamerasCacheTable
            {
                LocationId = jt.GetTokenString("location", ""),
                Name = jt.GetTokenString("name", ""),
                Description = jt.GetTokenString("description", ""),
                Uri = jt.GetTokenString("uri", "")
            }).ToList();
        }
    }
}

using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.VersionManager;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.Core.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.Core.Parser
{
	/// <summary>
	/// Service access data parser.
	/// </summary>
	public class ServiceAccessDataParser : BaseDataParser
	{
		/// <summary>
		/// Creates a new parser on every access, chosen by the controllers server plugin major
		/// version.
		/// </summary>
		public static ServiceAccessDataParser Instance
		{
			get
			{
                VersionHolder serverPluginVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.CONTROLLERS);
                
                // Only major version 2 is handled; any other version throws when the property is
                // read, not later during parsing.
                if (serverPluginVersion.Major == 2)
                {
                    return new ServiceAccessDataParserV2();
                }
                else
                {
                    throw new NotSupportedException(string.Format("Unsupported version: {0}", serverPluginVersion));
                }
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VELSANIA.Plugins.ServiceAccess.Core.Parser.ServiceAccessDataParser"/> class.
		/// </summary>
		public ServiceAccessDataParser()
		{

		}

		/// <summary>
		/// Parses the controllers.
		/// </summary>
		/// <returns>The controllers.</returns>
		/// <param name="response">Response.</param>
		public virtual List<ControllersCacheTable> ParseControllers(WaHttpResponse response)
		{
			// The base type only dispatches; parsing must come from a versioned subclass.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Parses the applications.
		/// </summary>
		/// <returns>List of applications or null.</returns>
		/// <param name="response">Response.</param>
		public virtual List<ApplicationsCacheTable> ParseApplications(WaHttpResponse response)
		{
			throw new NotSupportedException();
		}
	}
}

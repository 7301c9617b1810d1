/*
 * Three dictionary layers route deep links: each scheme maps to its hosts, and each host maps to
 * handlers keyed by parameter count. Every Get method indexes directly, so call the matching Has
 * method first or a KeyNotFoundException is thrown.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelraTia.Utilities.DeepLinks.Types
{
	public class HostDictionary : Dictionary<string, ParameterDictionary>
	{
		public bool HasHostHandler(string host)
		{
			return ContainsKey(host);
		}

		public ParameterDictionary GetHostHandler(string host)
		{
			return this[host];
		}
	}

	public class ParameterDictionary : Dictionary<int, DeepLinkHandlerInfo>
	{
		/// <summary>
		/// True when any handler under this host is flagged as overriding.
		/// </summary>
		public bool HasOverridingHandler
		{
			get { return this.Any(kvp => kvp.Value.IsOverridingHandler); }
		}

		public bool HasHandlerWithNbParams(int nbParams)
		{
			return ContainsKey(nbParams);
		}

		public DeepLinkHandlerInfo GetHandlerWithNbParams(int nbParams)
		{
			return this[nbParams];
		}
	}

	public class SchemeDictionary : Dictionary<string, HostDictionary>
	{
		public HostDictionary GetSchemeHandler(string scheme)
		{
			return this[scheme];
		}

		public bool HasSchemeHandler(string scheme)
		{
			return ContainsKey(scheme);
		}
	}
}

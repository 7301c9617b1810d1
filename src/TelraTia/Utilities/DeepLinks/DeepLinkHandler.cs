/*
 * Routes incoming deep-link URIs to static methods marked with [DeepLink]. The static constructor
 * scans the types returned by GetDerivedTypes for IDeepLinkHandler. It builds a three-level table,
 * from scheme to host to number of path segments, holding one DeepLinkHandlerInfo per segment
 * count. HandleUri(string) parses a URI and checks it against that table. The private overload
 * then splits the path into segments, picks a handler by segment count or takes the host's
 * overriding handler, converts each segment to its parameter type and invokes the method. Parse,
 * lookup, conversion and parameter-count failures are logged rather than thrown.
 */
using TelraTia.Utilities.DeepLinks.Extensions;
using TelraTia.Utilities.DeepLinks.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace TelraTia.Utilities.DeepLinks
{
	public static class DeepLinkHandler
	{
		private const string DEBUG_TAG = "DeepLinkHandler";
		private const char SLASH = '/';
		/// <summary>
		/// Array form of SLASH, needed by the String.Split(char[], StringSplitOptions) overload
		/// used when splitting the path.
		/// </summary>
		private static readonly char[] SPLIT_CHAR = new char[] {SLASH};
		private static readonly Type INTERFACE_TYPE = typeof(IDeepLinkHandler);
		private static readonly Type ATTRIBUTE_TYPE = typeof(DeepLinkAttribute);
		/// <summary>
		/// Replaced by the static constructor's scan; lookups go by scheme, then host, then number
		/// of path segments.
		/// </summary>
		private static readonly SchemeDictionary m_Handlers = new SchemeDictionary();

		/// <summary>
		/// Format strings whose numbered placeholders follow the argument order of each
		/// LogErrorFormat call below.
		/// </summary>
		private static class Errors
		{
			public const string ADDING_OVERRIDING_HANDLER = "Adding handler {0} which will recieve all parameters, so {3} other handlers for {1}://{2} will never be called.";
			public const string DUPLICATE_HANDLER = "{0}://{1} already has a handler which takes {2} parameters! {3} will not be called!";
			public const string EXISTING_OVERRIDING_HANDLER = "{0}://{1} already has a handler that will get all parameters, so {2} will never be called";
			public const string INVALID_URI_FORMAT = "Invalid Uri Format";
			public const string MALFORMED_URI = "Received malformed deep link URI ({0}).";
			public const string MISMATCHED_PARAMETERS = "TargetParameterCountException: parameters do not match signature for Uri: {0}";
			public const string NOT_STATIC = "{0} in {1} uses [DeepLink] attribute but it is not a static function and will not be called!";
			public const string NO_HANDLER_FOUND = "No Handler for {0}://{1} takes {2} parameters!";
			public const string UNEXPECTED_HOST = "Received deep link URI with an unexpected host ({0}).";
			public const string UNEXPECTED_SCHEME = "Received deep link URI with an unexpected scheme ({0}).";
		}

		static DeepLinkHandler()
		{
			m_Handlers = FindDeepLinkHandlers();
		}

		/// <summary>
		/// Calling it forces the static constructor to run, so the reflection scan happens at that
		/// point rather than on the first incoming link.
		/// </summary>
		public static void Load()
		{
		}

		public static void HandleUri(string uri)
		{
			if (!string.IsNullOrEmpty(uri))
			{
				try
				{
					// Surrounding whitespace is trimmed before parsing; any string that System.Uri
					// rejects ends in the catch below, which logs only a generic message.
					Uri parsedUri = new Uri(uri.Trim());
					if (VerifyUri(parsedUri))
					{
						HandleUri(parsedUri);
					}
				}
				catch (UriFormatException)
				{
					LogError(Errors.INVALID_URI_FORMAT);
				}
			}
		}

		/// <summary>
		/// Using reflection, this method goes through all of the classes implementing IDeepLinkHandler
		/// and finds any methods with DeepLink attributes and registers those functions as DeepLink handlers.
		/// </summary>
		private static SchemeDictionary FindDeepLinkHandlers()
		{
			var returnVal = new SchemeDictionary();

			IEnumerable<Type> types = INTERFACE_TYPE.GetDerivedTypes();
			foreach (var type in types)
			{
				// Public and non-public methods are scanned. Instance methods are included so a
				// non-static [DeepLink] method is reported instead of silently ignored.
				var methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
				foreach (var method in methods.Where(method => method.GetCustomAttributes(ATTRIBUTE_TYPE, false).Length > 0).ToArray())
				{
					var att = (DeepLinkAttribute[])method.GetCustomAttributes(ATTRIBUTE_TYPE, true);
					if (att != null && att.Length > 0)
					{
						// Only the first DeepLinkAttribute is used; further ones on the same
						// method are ignored.
						var attribute = att[0];
						if (attribute != null)
						{
							if (method.IsStatic)
							{
								string scheme = attribute.Uri.Scheme;
								string host = attribute.Uri.Host;
								
								// Attributes whose Uri lacks a scheme or host are skipped without
								// any log.
								if (!string.IsNullOrEmpty(scheme) && !string.IsNullOrEmpty(host))
								{
									if (!returnVal.HasSchemeHandler(scheme))
									{
										returnVal.Add(scheme, new HostDictionary());
									}
									
									if (!returnVal.GetSchemeHandler(scheme).HasHostHandler(host))
									{
										returnVal.GetSchemeHandler(scheme).Add(host, new ParameterDictionary());
									}

									DeepLinkHandlerInfo handlerInfo = new DeepLinkHandlerInfo(method, attribute.OverrideHandlers);
									int nbParameters = handlerInfo.NbParameters;
									ParameterDictionary paraDict = returnVal.GetSchemeHandler(scheme).GetHostHandler(host);
									
									// Registration order decides conflicts. A second method with
									// the same segment count is rejected. Any method arriving
									// after an overriding handler is rejected. An overriding
									// handler arriving after others is still added with a warning,
									// and it then shadows them at dispatch.
									if (!paraDict.HasHandlerWithNbParams(nbParameters))
									{
										bool hasOverridingHandler = paraDict.HasOverridingHandler;
										
										if (hasOverridingHandler)
										{
											LogErrorFormat(Errors.EXISTING_OVERRIDING_HANDLER, scheme, host, handlerInfo.ClassAndMethodName);
										}
										else
										{
											if (handlerInfo.IsOverridingHandler && paraDict.Count > 0)
											{
												LogErrorFormat(Errors.ADDING_OVERRIDING_HANDLER, handlerInfo.ClassAndMethodName, scheme, host, paraDict.Count);
											}

											paraDict.Add(nbParameters, handlerInfo);
										}
									}
									else
									{
										LogErrorFormat(Errors.DUPLICATE_HANDLER, scheme, host, nbParameters, handlerInfo.ClassAndMethodName);
									}
								}
							}
							else
							{
								LogErrorFormat(Errors.NOT_STATIC, method.Name, type.Name);
							}
						}
					}
				}
			}

			return returnVal;
		}

		private static void HandleUri(Uri uri)
		{
			string scheme = uri.Scheme;
			string host = uri.Host;

			if (m_Handlers.HasSchemeHandler(scheme) && m_Handlers.GetSchemeHandler(scheme).HasHostHandler(host))
			{
				ParameterDictionary paraDict = m_Handlers.GetSchemeHandler(scheme).GetHostHandler(host);
				string trimmedUri = uri.LocalPath.TrimStart(SLASH);
				string[] strParameters = trimmedUri.Split(SPLIT_CHAR, StringSplitOptions.RemoveEmptyEntries);
				int nbParameters = strParameters.Length;

				DeepLinkHandlerInfo handlerInfo;
				// An overriding handler is used regardless of segment count; registration allows
				// at most one per host.
				if (paraDict.Any(kvp => kvp.Value.IsOverridingHandler))
				{
					handlerInfo = paraDict.First(kvp => kvp.Value.IsOverridingHandler).Value;
				}
				else
				{
					if (!paraDict.ContainsKey(nbParameters))
					{
						LogErrorFormat(Errors.NO_HANDLER_FOUND, scheme, host, nbParameters);
						return;
					}
					
					handlerInfo = paraDict[nbParameters];
				}

				ParameterInfo[] expParameters = handlerInfo.Parameters;
				List<object> values = new List<object>();

				if (expParameters != null)
				{
					// An overriding handler with a single string parameter receives the whole
					// trimmed path unsplit, for example item/42.
					if (expParameters.Length == 1 && expParameters[0].ParameterType == typeof(string) && handlerInfo.IsOverridingHandler)
					{
						values.Add(trimmedUri);
					}
					else if (strParameters.Length == expParameters.Length)
					{
						// Segments are converted by position. When the counts differ the list
						// stays empty, and a failed conversion is skipped, which leaves the list
						// short.
						for (int i = 0; i < expParameters.Length; ++i)
						{
							TryAddParameter(strParameters[i], expParameters[i].ParameterType, ref values);
						}
					}
				}

				try
				{
					// A short or empty values list disagrees with the method signature; the
					// resulting TargetParameterCountException is logged with the URI, and other
					// exceptions leave this method.
					handlerInfo.InvokeMethod(values);
				}
				catch (TargetParameterCountException)
				{
					LogErrorFormat(Errors.MISMATCHED_PARAMETERS, uri);
				}
			}
		}

		private static void TryAddParameter(string text, Type parameterType, ref List<object> parameters)
		{
			var newParameter = TryConvertParameter(text, parameterType);
			if (newParameter != null)
			{
				parameters.Add(newParameter);
			}
		}

		private static object TryConvertParameter(string text, Type parameterType)
		{
			object returnVal = null;

			try
			{
				// For example, "42" converts to 42 for an int parameter, while "abc" throws; the
				// exception is logged and null is returned.
				returnVal = Convert.ChangeType(text, parameterType);
			}
			catch (Exception ex)
			{
				LogError(ex.ToString());
				returnVal = null;
			}

			return returnVal;
		}

		private static bool VerifyUri(Uri uri)
		{
			// Checks run in order and stop at the first failure: well-formed original string, then
			// registered scheme, then registered host under that scheme.
			if (!uri.IsWellFormedOriginalString())
			{
				LogErrorFormat(Errors.MALFORMED_URI, uri);
				return false;
			}

			if (!m_Handlers.ContainsKey(uri.Scheme))
			{
				LogErrorFormat(Errors.UNEXPECTED_SCHEME, uri);
				return false;
			}

			if (!m_Handlers[uri.Scheme].ContainsKey(uri.Host))
			{
				LogErrorFormat(Errors.UNEXPECTED_HOST, uri);
				return false;
			}

			return true;
		}

		#region Debug
		/// <summary>
		/// All Debug logs are wrapped here.
		/// </summary>
		private static void LogError(string message)
		{
			Debudge.LogError(DEBUG_TAG, message);
		}

		/// <summary>
		/// All Debug logs are wrapped here.
		/// </summary>
		private static void LogErrorFormat(string format, params object[] parameters)
		{
			Debudge.LogErrorFormat(DEBUG_TAG, format, parameters);
		}
		#endregion
	}
}

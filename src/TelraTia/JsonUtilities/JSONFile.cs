/*
 * Loads a JSON document into a Hashtable and serves typed reads of its top-level keys, with Swrve
 * resource attributes able to override the values. Initialize reads the text from Unity Resources
 * when the path starts with "Configs/" and from disk otherwise. ParseData decodes HTML numeric
 * character references and replaces m_Values with the parsed table. Until Initialize or
 * ParseFromString has parsed something, every getter returns its default. UpdateFromSwrve writes a
 * Swrve resource's attributes into m_Values in place. JSONDataFromSwrve builds a merged JSON
 * string and leaves m_Values as it is.
 */
using System.Collections;
using System.Collections.Generic;

namespace TelraTia.JsonUtilities
{
	public class JSONFile : UnityEngine.ScriptableObject
	{
		private const string DEBUDGE_TAG = "JSONFile";
		private const string RESOURCES_FILE_PATH = "Configs/";
		/// <summary>
		/// Top-level key read by GetHash.
		/// </summary>
		public const string HASH_KEY = ":hash";
		/// <summary>
		/// Raw text last passed to ParseData, kept before character-reference decoding.
		/// </summary>
		public string m_LastJsonDataBeforeParse;
		/// <summary>
		/// Text after character-reference decoding, exactly as handed to the JSON parser.
		/// </summary>
		public string m_LastJsonDataAfterParse;
		/// <summary>
		/// Stays null until the first parse, and ParseData never leaves it null. Every reader
		/// checks for null, and OnDestroy clears and drops it.
		/// </summary>
		private System.Collections.Hashtable m_Values;

		/// <summary>
		/// Matches the first digit run, read from a key segment's "[n]" suffix. For "items[2]" this
		/// gives "2".
		/// </summary>
		static private readonly System.Text.RegularExpressions.Regex m_NumberRegex = new System.Text.RegularExpressions.Regex(@"(\d+)");
		/// <summary>
		/// Matches values such as "ArrayList[3]". SetNestedValue does not split a string like that
		/// into a list.
		/// </summary>
		static private readonly System.Text.RegularExpressions.Regex m_ArrayListEntryRegex = new System.Text.RegularExpressions.Regex(@"ArrayList[\[](\d+)[\]]");
		/// <summary>
		/// Matches the "[n]" index suffix of a key segment: "items[2]" gives "[2]".
		/// </summary>
		static private readonly System.Text.RegularExpressions.Regex m_ArrayListSuffixRegex = new System.Text.RegularExpressions.Regex(@"[\[](\d+)[\]]");
		private string m_DataFilePath = string.Empty;
		/// <summary>
		/// File name text before the first underscore, set by Initialize and used as the Swrve
		/// resource key.
		/// </summary>
		private string m_FileKey = string.Empty;

#region Properties
		public System.Collections.Hashtable Values
		{
			get { return m_Values; }
		}

		public string FileKey
		{
			get { return m_FileKey; }
		}
#endregion Properties

#region Class_Functions
		protected virtual void OnDestroy()
		{
			if (m_Values != null)
			{
				m_Values.Clear();
				m_Values = null;
			}
		}

		/// <summary>
		/// Returns a Resources path under "Configs/", trying the platform variant first when
		/// appendPlatform is set. With key "Shop" and GlobalIdentifier "X", it tries
		/// "Configs/Shop_GooglePlay_X" and then "Configs/Shop". It returns null when neither asset
		/// loads. Each check loads the asset through Resources.Load.
		/// </summary>
		public static string DefaultPathWithKey(string key, bool appendPlatform = true)
		{
			string platform = string.Empty;

			// The platform suffix is fixed here, so every call builds the same variant name.
			platform = "_GooglePlay";
			if (!string.IsNullOrEmpty(TelraTia.UniqueProjectIdentifier.GlobalIdentifier))
			{
				platform += "_" + TelraTia.UniqueProjectIdentifier.GlobalIdentifier;
			}

			if (appendPlatform && CheckResourcesFileExists(System.IO.Path.Combine(RESOURCES_FILE_PATH,key + platform)))
			{
				return System.IO.Path.Combine(RESOURCES_FILE_PATH, key + platform);
			}
			else if (CheckResourcesFileExists(System.IO.Path.Combine(RESOURCES_FILE_PATH,key)))
			{
				return System.IO.Path.Combine(RESOURCES_FILE_PATH, key);
			}
			else
			{
				return null;
			}
		}
#region File_Operations
		/// <summary>
		/// A null or empty path does nothing, and earlier values stay. The key is the part of the
		/// file name before the first underscore, so "Configs/Shop_GooglePlay_X" gives "Shop".
		/// </summary>
		public void Initialize(string filePath)
		{
			if (!string.IsNullOrEmpty(filePath))
			{
				m_DataFilePath = filePath;
				string fileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
				string[] split = fileName.Split(new char[] {'_'});
				if(split.Length > 0)
				{
					m_FileKey = split[0];
				}

				// Paths from DefaultPathWithKey start with "Configs/" and load as Resources. Any
				// other path is read from disk.
				if (filePath.StartsWith(RESOURCES_FILE_PATH))
				{
					ParseDataFromResources();
				}
				else
				{
					ParseDataFromFile();
				}
			}
		}

		/// <summary>
		/// Empty input is ignored here, so the current values survive.
		/// </summary>
		public void ParseFromString(string jsonString)
		{
			if (!string.IsNullOrEmpty(jsonString))
			{
				ParseData(jsonString);
			}
		}
#endregion File_Operations

#region Setters_Getters

		/// <summary>
		/// The stored object is cast directly, so a key holding another type, such as a number,
		/// throws InvalidCastException. Only a missing key or an unparsed file yields the default.
		/// </summary>
		public string GetStringValue(string key, string defaultValue = "")
		{
			string value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (string)m_Values[key];
			}
			return value;
		}

		public int GetIntValue(string key, int defaultValue = 0)
		{
			// The cast truncates toward zero: 2.9 gives 2, and -2.9 gives -2.
			int value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				//Converting to int with (int) destroys our values. Using (double)m_Values[key] maintains value even though its stored as a double.
				value = (int)(double)m_Values[key];
			}
			return value;
		}

		public float GetFloatValue(string key, float defaultValue = 0f)
		{
			// The double narrows to float, so precision beyond float's range of digits is lost.
			float value = defaultValue;
			if (m_Values != null && m_Values != null &&
			    m_Values.ContainsKey(key))
			{
				value = (float)(double)m_Values[key];
			}
			return value;
		}

		public bool GetBoolValue(string key, bool defaultValue = false)
		{
			bool value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (bool)m_Values[key];
			}
			return value;
		}

		/// <summary>
		/// Returns the stored object itself. A nested container that comes back is the one held in
		/// m_Values, so changes to it show in later reads.
		/// </summary>
		public object GetObjectValue(string key, object defaultValue = null)
		{
			object value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = m_Values[key];
			}
			return value;
		}

		public double GetDoubleValue(string key, double defaultValue = 0)
		{
			double value = defaultValue;
			if (m_Values != null && m_Values.ContainsKey(key))
			{
				value = (double)m_Values[key];
			}
			return value;
		}

		/// <summary>
		/// Lists only top-level keys, and gives an empty list before any parse.
		/// </summary>
		public List<string> GetAllKeys()
		{
			List<string> allKeys = new List<string>();
			if (m_Values != null)
			{
				foreach (var value in m_Values.Keys)
				{
					string key = (string)value;
					allKeys.Add(key);
				}
			}
			return allKeys;
		}

		/// <summary>
		/// Checks top-level keys only. Dotted paths are not resolved here.
		/// </summary>
		public bool ContainsKey(string key)
		{
			bool contains = false;
			if (m_Values != null)
			{
				contains = m_Values.ContainsKey(key);
			}
			return contains;
		}
#endregion Setters_Getters

		/// <summary>
		/// Returns an empty string before any parse and otherwise serializes the current table,
		/// including changes made by UpdateFromSwrve.
		/// </summary>
		public string ToJson(bool sortKeysAlphabetically = false)
		{
			string json = string.Empty;
			if (m_Values != null)
			{
				json = m_Values.toJson(sortKeysAlphabetically);
			}
			return json;
		}

		public string GetHash()
		{
			return GetStringValue(HASH_KEY, string.Empty);
		}
#region Swrve_Functions
		/// <summary>
		/// Serializes the current data, flattens it into path keys, and overrides each scalar with
		/// the matching Swrve attribute after converting it to the scalar's type. It then writes
		/// every flattened entry back into the JObject through SelectToken, so the flattened keys
		/// must be valid SelectToken paths. It falls back to ToJson when the SDK is uninitialised,
		/// the resource is absent or the result is empty.
		/// </summary>
		public string JSONDataFromSwrve(string resourceVersion = null)
		{
			string jsonData = string.Empty;

			//Get SwrveSDK instance
			global::SwrveSDK swrveSDK = SwrveComponent.Instance.SDK;

			if (swrveSDK != null && swrveSDK.Initialised)
			{
				//Get SwrveResourceManager
				global::Swrve.ResourceManager.SwrveResourceManager resourceManager = swrveSDK.ResourceManager;

				if (resourceManager  != null)
				{
					//Get Swrve Resource based on Key
					string fileKey = m_FileKey;
					// A version of "2" turns key "Shop" into resource key "Shop_2".
					if (!string.IsNullOrEmpty(resourceVersion))
					{
						fileKey +=  "_" + resourceVersion;
					}

					global::Swrve.ResourceManager.SwrveResource resource = resourceManager.GetResource(fileKey);

					if (resource != null)
					{
						string strJSON = ToJson();
						Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(strJSON);

						Dictionary<string, object> flatttenedDictionary = JsonConvert.FlattenJson(strJSON);
						List<string> jsonKeys = new List<string>(flatttenedDictionary.Keys);

						//Update dictionary with Attributes
						foreach (string key in jsonKeys)
						{
							//Check if Key Exists in Swrve Resource
							if (resource.Attributes.ContainsKey(key))
							{
								string attributeValue = resource.Attributes[key];
								//Ignore Null Entries and Update Value Type (except for Lists)
								if (attributeValue != null)
								{
									//Is token a JValue?
									Newtonsoft.Json.Linq.JValue jValue = json.SelectToken(key) as Newtonsoft.Json.Linq.JValue;
									// A null here means the path names an object or an array, and
									// that entry keeps its local value.
									if (jValue != null)
									{
										//Does JToken have value?
										if (jValue.Value != null)
										{
											// The attribute text is converted to the local value's
											// type so the JSON type stays the same. Text that does
											// not parse as that type logs a warning and the local
											// value stays.
											try
											{
												// The attribute text is converted to the existing
												// value's type. A local integer is held as an Int64
												// in the JValue, so "7" becomes 7L.
												flatttenedDictionary[key] = System.Convert.ChangeType(resource.Attributes[key], jValue.Value.GetType());
											}
											catch (System.SystemException e)
											{
												LogWarningFormat("Unable to convert \"{0}\" to \"{1}\". {2}", attributeValue, jValue.Value.GetType(), e);
											}
										}
									}
								}
							}
						}

						//Replace Each Entry In Root JSON Object
						foreach (string key in flatttenedDictionary.Keys)
						{
							//Create new JToken
							Newtonsoft.Json.Linq.JToken newToken = Newtonsoft.Json.Linq.JToken.FromObject(flatttenedDictionary[key]);

							//Replace Existing value
							json.SelectToken(key).Replace(newToken);
						}

						//Convert New JSON to String (Maintains Arrays)
						jsonData = json.ToString();
					}
					else
					{
						LogWarningFormat("Swrve '{0}' resource does not exist", fileKey);
					}
				}
			}

			//Get local version, if swrve local version is empty
			if (string.IsNullOrEmpty(jsonData))
			{
				jsonData = ToJson();
			}

			return jsonData;
		}

		/// <summary>
		/// Prints only for file keys starting with "BDHPackAvailability". A string argument binds
		/// to the static Log(string) overload below, not to this one.
		/// </summary>
		private void Log(object message)
		{
			if (FileKey.StartsWith("BDHPackAvailability"))
			{
				UnityEngine.Debug.Log(message);
			}
		}
		/// <summary>
		/// Changes m_Values in place: each Swrve attribute, except uid, name and item_class, is
		/// treated as a dotted path and applied through SetNestedValue. Nothing changes when the
		/// SDK is not initialised or the resource is missing. SetNestedValue also returns at once
		/// while m_Values is still null.
		/// </summary>
		public void UpdateFromSwrve(string resourceVersion = null)
		{
			//Get SwrveSDK instance
			global::SwrveSDK swrveSDK = SwrveComponent.Instance.SDK;
			Log("UpdateFromSwrve");

			UnityEngine.Debug.Log("swrveSDK: " + swrveSDK + " Init? " + (swrveSDK != null && swrveSDK.Initialised));
			if (swrveSDK != null && swrveSDK.Initialised)
			{
				//Get SwrveResourceManager
				global::Swrve.ResourceManager.SwrveResourceManager resourceManager = swrveSDK.ResourceManager;
				Log("SDK not Null and is Initialized");
				if (resourceManager != null) {
					Log("ResourceManager is not Null");
					//Get Swrve Resource based on Key
					string fileKey = m_FileKey;
					Log("FileKey is " + fileKey);
					if(!string.IsNullOrEmpty(resourceVersion))
					{
						Log("ResourceVersion is not null or empty (" + resourceVersion + ")");
						fileKey +=  "_" + resourceVersion;
						Log("Final FileKey is " + fileKey);
					}
					global::Swrve.ResourceManager.SwrveResource resource = resourceManager.GetResource(fileKey);
					if(resource != null)
					{
						Log("Resource is not Null, Updating Values");
						//Update dictionary with Attributes (Ignore: uid, name, item_class)
						foreach (KeyValuePair<string, string> kv in resource.Attributes)
						{
							if (!kv.Key.Equals("uid") &&
								!kv.Key.Equals("name") &&
								!kv.Key.Equals("item_class"))
							{
								SetNestedValue(kv.Key, m_Values, kv.Value);
							}
						}
					}
					else
					{
						LogWarningFormat("Swrve '{0}' resource does not exist", fileKey);
					}
				}
			}
		}
#endregion Swrve_Functions
#endregion Class_Functions

#region Parsing
		/// <summary>
		/// The path keeps its "Configs/" prefix for Resources.Load. A missing asset leaves the
		/// previous values in place.
		/// </summary>
		private void ParseDataFromResources()
		{
			UnityEngine.TextAsset jsonFile = UnityEngine.Resources.Load(m_DataFilePath) as UnityEngine.TextAsset;
			if (jsonFile != null)
			{
				ParseData(jsonFile.text);
			}
			else
			{
				Log("Could Load json Data File From Resources: " + m_DataFilePath);
			}
		}

		/// <summary>
		/// A missing file is logged and leaves the previous values in place.
		/// </summary>
		private void ParseDataFromFile()
		{
			if (System.IO.File.Exists(m_DataFilePath))
			{
				string jsonData = System.IO.File.ReadAllText(m_DataFilePath);
				ParseData(jsonData);
			}
			else
			{
				UnityEngine.Debug.Log("Could not Load json Data File: " + m_DataFilePath);
			}
		}

		/// <summary>
		/// Replaces m_Values wholesale. If the parser returns null, an empty table is used, so
		/// readers see no keys rather than a null table.
		/// </summary>
		private void ParseData(string jsonData)
		{
			m_LastJsonDataBeforeParse = jsonData;
			if (!string.IsNullOrEmpty(jsonData))
			{
				jsonData = DecodeChars(jsonData);
			}
			m_LastJsonDataAfterParse = jsonData;

			m_Values = jsonData.hashtableFromJson();
			if (m_Values == null)
			{
				m_Values = new Hashtable();
			}
		}

		/// <summary>
		/// The decimal pass must run first. In "&amp;#x41;" the decimal split yields "x41;", which
		/// fails to parse as base 10 and is put back unchanged, so the hex pass can then decode it.
		/// </summary>
		private string DecodeChars(string source)
		{
			source = DecodeHtmlChars(source, false);
			source = DecodeHtmlChars(source, true);
			return source;
		}

		/// <summary>
		/// Splits on the separator and expects each later piece to start with a number and ';'.
		/// "A&amp;#66;C" splits into "A" and "66;C" and becomes "ABC". A piece with no ';' or no
		/// valid number throws, and the catch restores its separator. The decoding covers the whole
		/// text, keys included.
		/// </summary>
		private string DecodeHtmlChars(string source, bool hexadecimal)
		{
			string separator = !hexadecimal ? "&#" : "&#x";
			string[] splitted = source.Split(new string[] { separator }, System.StringSplitOptions.None);
			if (splitted.Length > 1)
			{
				for (int i = 1; i < splitted.Length; i++)
				{
					int index = splitted[i].IndexOf(';');
					try
					{
						string data = splitted[i].Substring(0, index);
						int code = System.Convert.ToInt32(data, !hexadecimal ? 10 : 16);
						splitted[i] = ((char)code) + splitted[i].Substring(index + 1);
					}
					catch
					{
						splitted[i] = separator + splitted[i];
					}
				}

				return string.Join(string.Empty, splitted);
			}
			return source;
		}
#endregion Parsing

#region Functions
		/// <summary>
		/// Tests whether the asset exists by loading it.
		/// </summary>
		private static bool CheckResourcesFileExists(string path)
		{
			return (UnityEngine.Resources.Load(path) != null);
		}

		/// <summary>
		/// "a.b[1].c" becomes the queue a, b[1], c.
		/// </summary>
		private static void SetNestedValue(string keyPath, IDictionary dictionary, object value)
		{
			if(!string.IsNullOrEmpty(keyPath))
			{
				string[] keyArray = keyPath.Split('.');
				Queue keyPathQueue = new Queue(keyArray);
				SetNestedValue(keyPathQueue, dictionary, value);
			}
		}

		/// <summary>
		/// Takes one segment off the queue per level. The segment is looked up as a plain key
		/// first, then as "name[n]" indexing the ArrayList stored under "name"; an index out of
		/// range gives null. Only keys that already exist are updated, and a missing step ends the
		/// walk without creating anything.
		/// </summary>
		private static void SetNestedValue(Queue keyPath, IDictionary dictionary, object value)
		{
			if (dictionary == null || keyPath == null)
			{
				return;
			}

			if (keyPath.Count > 0)
			{
				object key = keyPath.Dequeue();
				object nextObject = null;

				//Is Non List Item?
				if(dictionary.Contains(key))
				{
					nextObject = dictionary[key];
				}
				else
				{
					//Is List Item?
					string nestedValuePath = key.ToString();
					if (m_ArrayListSuffixRegex.IsMatch(nestedValuePath))
					{
						//Get suffix to remove from path
						string listIndexSuffix = m_ArrayListSuffixRegex.Match(nestedValuePath).Value;
						// Takes the digits from the suffix: "[2]" gives "2". TryParse fails only
						// when the number overflows an int.
						string listIndexPath = m_NumberRegex.Match(listIndexSuffix).Value;
						int listItemIndex;

						if(int.TryParse(listIndexPath, out listItemIndex))
						{
							// Strips the suffix to get the list's key: "items[2]" gives "items".
							string listIndexPath_NoSuffix = nestedValuePath.Replace(listIndexSuffix, string.Empty);
							ArrayList listItems = dictionary[listIndexPath_NoSuffix] as ArrayList;

							//Check if the List contains a Dictionary entry at index
							if (listItems != null &&
							    listItemIndex >= 0 &&
							    listItemIndex < listItems.Count)
							{
								nextObject = listItems[listItemIndex];
							}
						}
					}
				}

				//Has next entry;
				if (keyPath.Count > 0)
				{
					//Found Dictionary?
					Hashtable nextDictionary = nextObject as Hashtable;
					// Descends with the same queue, so the child level sees only the segments left
					// over.
					if (nextDictionary != null)
					{
						SetNestedValue(keyPath, nextDictionary, value);
					}
					else
					{
						//Found List?
						var nextList = nextObject as ArrayList;
						if(nextList != null)
						{
							// The rest of the path applies to every dictionary in the list. The
							// copy is needed because the first item's walk would otherwise empty
							// the shared queue.
							for (int i = 0; i < nextList.Count; i++)
							{
								//Found Dictionary?
								IDictionary nextListDictionary = nextList[i] as IDictionary;
								if(nextListDictionary != null)
								{
									// Each item takes its own copy of the rest of the path.
									SetNestedValue(new Queue(keyPath), nextListDictionary, value);
								}
							}
						}
					}
				}
				else
				{
					if(nextObject != null)
					{
						System.Type valueType = nextObject.GetType();
						// A plain string sent for a list field is split on commas: "1,2,3" becomes
						// a list of the strings "1", "2" and "3". Any other value leaves the list
						// as it is.
						if (nextObject is ArrayList)
						{
							//Parse String to List?
							string valueList = value as string;
							if (valueList != null &&
							    !m_ArrayListEntryRegex.IsMatch(valueList))
							{
								string[] splitValue = valueList.Split(',');
								ArrayList updatedList = new ArrayList(splitValue);
								dictionary[key] = updatedList;
							}
						}
						else if (valueType.IsValueType || (nextObject is string))
						{
							try
							{
								dictionary[key] = System.Convert.ChangeType(value, valueType);
							}
							catch (System.SystemException e)
							{
								LogWarningFormat("Unable to convert \"{0}\" to \"{1}\". {2}", value, valueType, e);
							}
						}
						else
						{
							// Other types, such as a nested table, are logged and left unchanged.
							LogWarningFormat("Type \"{0}\" is unsupported. Supported types: ArrayList, String, ValueType.", valueType);
						}
					}
				}
			}
		}
#endregion Functions

#region Debug
		private static void Log(string message)
		{
			Debudge.Log(DEBUDGE_TAG, message);
		}

		private static void LogWarning(string message)
		{
			Debudge.LogWarning(DEBUDGE_TAG, message);
		}

		private static void LogWarningFormat(string format, params object[] parameters)
		{
			Debudge.LogWarningFormat(DEBUDGE_TAG, format, parameters);
		}
#endregion Debug
	}
}

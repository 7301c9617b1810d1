using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.SaveManagerModule.FileStorage
{	
	/// <summary>
	/// Keeps the save as a Hashtable, written as JSON under the persistent data path and mirrored
	/// to a copy on external storage when that is writable. Load compares the two copies and wipes
	/// the save when they differ.
	/// </summary>
	public class EncryptedSaveFile : ISaveFile
	{
		private static readonly string PERSISTENT_DATA_PATH  = Application.persistentDataPath;
		private static readonly string DEVICE_UNIQUE_IDENTIFIER = SystemInfo.deviceUniqueIdentifier;
		private const string FILE_PATH = "AppSaveFile"; // File location relative to persistent data path
		private const string FILE_EXTENSION = ".bsesf"; // Encrypted Save File
		private const string HASH_EXTENSION = ".sfh"; // Save File Hash
		private const string HASH_PREFIX = "fileID:";
		private const string ENCRYPTION_PREFIX = "SALT_PREFIX_PLACEHOLDER";
		private const string ENCRYPTION_SUFFIX = "SALT_SUFFIX_PLACEHOLDER";
		private const string LOG_TYPE = "EncryptedSaveFile";
        private const string LEGACY_SAVEFILE_TEST_SUFFIX = "_test";
        private const int LEGACY_SAVEFILE_HASH_OFFSET = 16;
        private const int HASH_LENGTH_IN_BYTES = 32;
        private const int LEGACY_JSON_OFFSET = 50;
        
		#region Private Data Members
		private Hashtable mHashtable = new Hashtable();
		private string mFilePath = string.Empty;
		private string mFilename = string.Empty;
		private string mHashname = string.Empty;
        private byte[] mHashOnDisk;
        private byte[] mConfirmationHash;
		private bool mUseUniqueIdentifier = true;
		private bool mIsUnreadable = false;
		#endregion Private Data Members
		
		public EncryptedSaveFile(String filename):
		this(FILE_PATH, filename)
		{
		}
		
		/// <summary>
		/// The main constructor.
		/// </summary>
		/// <param name="filePath">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="filename">
		/// A <see cref="System.String"/>
		/// </param>
		public EncryptedSaveFile(String filePath, String filename)
		{
			// The separator is appended here so paths can be built as mFilePath + mFilename. For
			// example, ("AppSaveFile", "Progress") gives "AppSaveFile/Progress.bsesf" under the
			// persistent data path on a '/' platform.
			mFilePath = filePath + Path.DirectorySeparatorChar;
			mFilename = filename + FILE_EXTENSION;
			mHashname = filename + HASH_EXTENSION;
            // The setting is read once, so a later change in SaveManager does not alter the hash
            // input of this instance.
            mUseUniqueIdentifier	= SaveManager.m_UseUniqueIdentifierInEncryption;
            
			// Loading from the constructor can delete the save files, run the upgrade path and
			// send telemetry before the instance is returned.
			Load();
		}
		
		[System.Obsolete("This is for older projects only. If you're not sure about this message, ask your lead!")]
		public bool UseUniqueIdentifier
		{
			get
			{
				return mUseUniqueIdentifier;
			}
		}
		
		~EncryptedSaveFile()
		{
			mHashtable.Clear();
			mHashtable	= null;
			mFilePath	= null;
			mFilename	= null;
		}
		
		#region ISaveFile implementation
	
		/// <summary>
		/// Remove the specified key and value (by key) from the hashtable.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		public void Remove(string key)
		{
			mHashtable.Remove (key);
			// Every removal rewrites the whole file, an empty table too.
			Save();
		}

		/// <summary>
		/// Save the specified key and val, then write the data.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='val'>
		/// Value.
		/// </param>
		public void Save(string key, object val)
		{
			// Overwrite current value
			mHashtable.Remove (key);
			// Hashtable.Add throws on a duplicate key, which is why the key is removed first.
			mHashtable.Add(key, val);
			Save ();
		}
        
		/// <summary>
		/// Load the specified key and int defaultValue.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='int'>
		/// Default value.
		/// </param>
		public int Load(string key, int defaultValue)
		{
			int value = defaultValue;

			// If the stored text does not parse, TryParse sets value to 0 rather than leaving the
			// default. For example, a stored "abc" loads as 0.
			if (mHashtable.ContainsKey(key) == true)
				int.TryParse (mHashtable[key].ToString(), out value);

			return value;
		}

		/// <summary>
		/// Load the specified key and float defaultValue.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='float'>
		/// Default value.
		/// </param>
		public float Load(string key, float defaultValue)
		{
			float	value = defaultValue;

			// As with the int overload, unparsable text yields 0, not defaultValue.
			if (mHashtable.ContainsKey(key) == true)
				float.TryParse (mHashtable[key].ToString (), out value);

			return value;
		}

		/// <summary>
		/// Load the specified key and string defaultValue.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='string'>
		/// Default value.
		/// </param>
		public string Load(string key, string defaultValue)
		{
			string value = defaultValue;
			
			if (mHashtable.ContainsKey(key) == true)
				value = mHashtable[key].ToString();

			return value;
		}
		
		/// <summary>
		/// Serialize the hashtable into a json string, and save it to a file.
		/// </summary>
		public bool Save()
		{
			bool	isSaved = true;
			
			// A missing file name, or a save file that could not be read, writes nothing and returns
			// false, so a save never overwrites data that was not loaded.
			if (String.IsNullOrEmpty(mFilename) == true ||
				mHashtable == null ||
				mIsUnreadable == true)
				return false;
            
			// The directory must exist before File.WriteAllText. The internal file is then written
			// before the external copy, and the copy only when the file was written, so a failed
			// write leaves both copies as they were.
			CreateDirectoriesIfNecessary();
			
			// Encode as json
			string	jsonString = EncodeAsJSONString(mHashtable);

			// Store results (json string) to disk
			isSaved = WriteSaveData(jsonString);

            // Store results (json string) to local sd card
			if (isSaved && FileStorage.Android.AndroidFileStorage.IsExternalStorageWritable)
				isSaved &= Utils.CreateLocalFile(".DalviNor", "Data", jsonString);

			return isSaved;
		}

        /// <summary>
        /// Virtual so a subclass can supply a different identifier for the hash input.
        /// </summary>
        public virtual string GetDeviceUniqueIdentifier()
        {
            return DEVICE_UNIQUE_IDENTIFIER;
        }
		/// <summary>
		/// Read from disk, and parse with Json then store the results in a hashtable
		/// </summary>
		public void Load()
		{
            // Cleared first so that a rejected or missing save leaves an empty table rather than
            // stale values.
            mHashtable.Clear();
            var saveData    = ReadSaveData();
            mIsUnreadable   = (saveData == null);
            mHashOnDisk     = null;
            mConfirmationHash = null;

            // With writable external storage but no external copy, the save counts as an
            // old-format file and the upgrade path runs instead of the comparison.
            if (SaveFileRequiresUpdate())
            {
                DoModuleUpdate();
            }
			else if (SaveDataIsValid(saveData) == true)
			{
				// Reached when there is no internal data, when external storage is not writable,
				// or when both copies are identical.
				mHashtable	= JSONToHashtable(saveData);
			}
			else
			{
                var Parameters = new Dictionary<string, string>();
                Parameters["saveFile"]          = saveData;

                if(null != mHashOnDisk || null != mConfirmationHash)
                {
                    Parameters["hashOnDisk"]        = BytesToString(mHashOnDisk);
                    Parameters["confirmationHash"]  = BytesToString(mConfirmationHash);
                }

                // The mismatch is reported with the internal file text before Delete removes it
                // and resets the data.
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendEvent(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.MISMATCHED_HASH, Parameters);

				// Hashes are different
				Delete();
			}
		}
        
        /// <summary>
        /// For example, {0x0A, 0xFF} gives "0A FF". A null or empty array gives "".
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            var result  = string.Empty;

            if(null != bytes)
            {
                for (int i = 0; i < bytes.Length; i++)
                    result += " " + bytes[i].ToString("x2");
            }

            return result.Trim().ToUpper();
        }
        
		/// <summary>
		/// Determines whether this hash table instance contains the specified key.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance contains the key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='key'>
		/// If set to <c>true</c> key.
		/// </param>
		public bool ContainsKey(string key)
		{
			bool	contains = false;

			if (mHashtable != null)
				contains = mHashtable.ContainsKey(key);

			return contains;
		}

		/// <summary>
		/// Copies the existing save data, then returns a copy.
		/// </summary>
		/// <returns>
		/// The data.
		/// </returns>
		public Hashtable CopyData()
		{
			Hashtable	result = null;

			// Top-level copy only: the value objects are shared with this save file. A save file
			// that could not be read gives null rather than an empty copy.
			if (mHashtable != null && mIsUnreadable == false)
				result = new Hashtable (mHashtable);
            
			return result;
		}

		/// <summary>
		/// Force-clears all existing data
		/// </summary>
        public void Delete()
        {
			// File.Delete does nothing for a file that does not exist. The external copy is not
			// touched here.
			System.IO.File.Delete (GetSaveFileFullPath());
			System.IO.File.Delete (GetHashFileFullPath());

			mHashtable = new Hashtable();
		}
		#endregion ISaveFile implementation
		
        private bool SaveDataIsValid(string saveData)
        {
			// An empty or unreadable internal file counts as valid, so a first run starts with an
			// empty table (an unreadable one is then never written over).
			if (string.IsNullOrEmpty(saveData))
				return true;	// Couldn't read file. Could be its brand new
            
			if (Android.AndroidFileStorage.IsExternalStorageWritable == true)
			{
				string	readLocalData = Utils.RetrieveLocalFile (".DalviNor", "Data");
                // This is an exact string comparison, so any difference in the text, even
                // whitespace, fails the check.
                return (readLocalData == saveData);
			}
            
			return true;
        }
        
		private void CreateDirectoriesIfNecessary()
		{
			string	saveDirPath = Path.Combine(Utils.PersistentDataPath(), mFilePath);

			if (!Directory.Exists(saveDirPath))
				Directory.CreateDirectory(saveDirPath);	// Requires permissions
		}
        
        private bool SaveFileRequiresUpdate()
        {
            // Without writable external storage no upgrade is ever attempted.
            if (Android.AndroidFileStorage.IsExternalStorageWritable == true)
            {
                string local = Utils.RetrieveLocalFile(".DalviNor", "Data");
                return string.IsNullOrEmpty(local);
            }

            return false;
        }

        private string GetLegacySaveDataIfValid()
        {
            string saveDirPath = Path.Combine(Utils.PersistentDataPath(), mFilePath);

            // Old-format layout: bytes 16 to 47 hold the 32-byte SHA-256 hash, and the UTF-16 JSON
            // starts at byte 50. For example, a 60-byte file yields 10 bytes, which is 5
            // characters of JSON.
            if (File.Exists(saveDirPath + mFilename))
            {
                var rawBytes = File.ReadAllBytes(saveDirPath + mFilename);
                // The length check also keeps the hash reads, which go up to index 47, inside the
                // array.
                if (rawBytes.Length < LEGACY_JSON_OFFSET)
                {
                    return string.Empty;
                }

                var jsonBytes = new Byte[rawBytes.Length - LEGACY_JSON_OFFSET];
                for (var index = 0; index < jsonBytes.Length; index++)
                {
                    jsonBytes[index] = rawBytes[index + LEGACY_JSON_OFFSET];
                }

                var jsonString = Encoding.Unicode.GetString(jsonBytes);
                // The hash input includes the device identifier when that option is on, so an
                // old-format file only validates with the same identifier setting and value.
                var calculatedHash = CreateHashFromString(jsonString);

                var valid = true;
                for (var i = 0; i < calculatedHash.Length; ++i)
                {
                    valid &= (calculatedHash[i] == rawBytes[i + LEGACY_SAVEFILE_HASH_OFFSET]);
                }

                if (valid)
                {
                    return jsonString;
                }

                var Parameters = new Dictionary<string, string>();
                // Read before Delete removes the file.
                Parameters["saveFile"] = File.ReadAllText(GetSaveFileFullPath());
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendEvent(
                    LOG_TYPE,
                    SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.MISMATCHED_LEGACY_HASH,
                    Parameters);

                Delete();
            }
            return string.Empty;
        }

        private void DoModuleUpdate()
        {
            // An absent or mismatching old file yields an empty string, so the upgrade then writes
            // whatever JSONToHashtable makes of it.
            var legacyData  = GetLegacySaveDataIfValid();
            bool success    = true;

            mHashtable      = JSONToHashtable(legacyData);
            string	jsonString = EncodeAsJSONString(mHashtable);
            // Unlike Save, this writes the internal file first and the external copy second.
            success &= WriteSaveData(jsonString);

            if (Android.AndroidFileStorage.IsExternalStorageWritable == true)
                success &= Utils.CreateLocalFile(".DalviNor", "Data", jsonString);

            // Reading back and comparing both copies confirms the upgrade, but the result only
            // chooses which telemetry event is sent.
            success &= SaveDataIsValid(ReadSaveData());
            if(success)
            {
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendEvent(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.MODULE_UPDATE_SUCCESS);
            }
            else
            {
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendEvent(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.MODULE_UPDATE_FAILURE);
            }
        }
        
        private byte[] CreateHashFromString(string input)
        {
            var	hc = System.Security.Cryptography.SHA256.Create();
            // Input is prefix, then the optional device identifier, then the text, then the
            // suffix, all encoded as UTF-16 for SHA-256. Changing any part or the encoding
            // invalidates existing old-format files.
            var	hashString = ENCRYPTION_PREFIX + ((mUseUniqueIdentifier == false) ? string.Empty : GetDeviceUniqueIdentifier()) + input + ENCRYPTION_SUFFIX;
            byte[] a = Encoding.Unicode.GetBytes(hashString);
			
            return hc.ComputeHash(a);
        }
        
        private bool WriteSaveData(string saveData)
        {
            string filename = GetSaveFileFullPath();

            try
            {
                // An empty string skips the write but still returns true, leaving the old file in
                // place.
                if (saveData.Length > 0)
                {
                    System.IO.File.WriteAllText(filename, saveData);

                }

                return true;
            }
            catch (Exception e)
            {
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendException(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.SAVE_FILE_WRITE_EXCEPTION, e);
            }

            return false;
        }
        
        private string ReadSaveData()
        {
            string saveData = string.Empty;
            string filename = GetSaveFileFullPath();

            try
            {
		        // A missing file returns an empty string, which Load treats as a brand new save; a
		        // read failure returns null.
		        if (System.IO.File.Exists(filename) == true)
		        {
					// Readback
					saveData = System.IO.File.ReadAllText (filename);
		        }
            }
            catch (Exception e)
            {
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendException(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.SAVE_FILE_READ_EXCEPTION, e);
                saveData = null;
            }

            return saveData;
        }
            
        private bool WriteHashData(string saveData)
        {
            string filename = GetHashFileFullPath();
            byte[] hash = CreateHashFromString(saveData);

            try
            {
                File.WriteAllBytes(filename, hash);

                return true;
            }
            catch (Exception e)
            {
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendException(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.HASH_WRITE_EXCEPTION, e);
            }

            return false;
        }

        private byte[] ReadHashData()
        {
            var filename = GetHashFileFullPath();
            try
            {
                if (System.IO.File.Exists(filename))
                {
                    return System.IO.File.ReadAllBytes(filename);
                }
            }
            catch (Exception e)
            {
                SaveManagerModule.Telemetry.SaveManagerTelemetry.SendException(LOG_TYPE, SaveManagerModule.Telemetry.SaveManagerTelemetry.eEventType.HASH_READ_EXCEPTION, e);
            }
            return null;
        }

        private string GetSaveFileFullPath()
        {
            return Path.Combine(Utils.PersistentDataPath(), mFilePath + mFilename);
        }

        private string GetHashFileFullPath()
        {
            return Path.Combine(Utils.PersistentDataPath(), mFilePath + mHashname);
        }

        private bool HashesAreEqual(byte[] lhs, byte[] rhs)
        {
            // if both are null, return true
            if (lhs == null && rhs == null)
            {
                return true;
            }

            // one could be null, the other not, or sizes mismatch
            if (lhs == null || rhs == null || lhs.Length != rhs.Length)
            {
                return false;
            }

            for (var index = 0; index < lhs.Length; index++)
            {
                if(lhs[index] != rhs[index])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Converts a Hashtable object to a string where the Hastable object values
        /// are represented by name/value pairs in a JSON (JavaScript Object Notation) format.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private string EncodeAsJSONString(Hashtable values)
        {
            string encodedString = JsonUtilities.SolnoLin.jsonEncode(values, false, false);

            // A null result becomes an empty string, which WriteSaveData then does not write.
            return encodedString != null ? encodedString : string.Empty;
        }

        /// <summary>
        /// Converts JSON (JavaScript Object Notation) object to a Hashtable object
        /// where the JSON object values are then set in the Hashtable instance.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private Hashtable JSONToHashtable(string data)
        {
            Hashtable hashtableResult = (Hashtable)JsonUtilities.SolnoLin.jsonDecode(data);

            // A null decode result becomes an empty table, so callers never receive null.
            return hashtableResult != null ? hashtableResult : new Hashtable();
        }
    }
}

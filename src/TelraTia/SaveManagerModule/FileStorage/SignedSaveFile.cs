using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Linq;

using UnityEngine;
using TelraTia.JsonUtilities;

namespace TelraTia.SaveManagerModule.FileStorage
{
    /// <summary>
    /// Content layout is { "Signature": base64 SHA-256, "Signed": { "Version": 1, "Data": { ... } }
    /// }. Save(key, value), Remove and Clear change memory only, and nothing reaches the file until
    /// Save().
    /// </summary>
    public class SignedSaveFile : ISaveFile
    {
        // The format used for character encoding
        private static System.Text.Encoding m_CharacterEncoding = null;
        // The hashing algorithm used to create the signature
        private HashAlgorithm m_HashAlgorithm = null;
        // The save content
        private Hashtable m_Content = null;
        // The save file path
        private string m_FilePath = null;
        // The salts applied to the hash
        private string[] m_Salts = null;

        public SignedSaveFile(string filePath, params string[] salts)
        {
            this.m_FilePath = filePath;
            // Salts are appended to the hash input in order, so loading needs the same non-empty
            // salts in the same order that were used to save.
            this.m_Salts = salts;

            // The content starts as an empty, already signed layout, and no file is read until
            // Load.
            m_Content = InitializeContentFormat(salts);
        }

        private event Action<SignedSaveFile> m_FileLoaded; // An event triggered when the content is loaded
        private event Action<SignedSaveFile> m_FileSaved; // An event triggered when the content is saved
        private event Action<SignedSaveFile, string> m_KeyRemoved; // An event triggered when a key/value pair is removed
        private event Action<SignedSaveFile, string> m_ValueSet; // An event triggered when a key/value pair is set

        public event Action<SignedSaveFile> FileLoaded { add { m_FileLoaded += value; } remove { m_FileLoaded -= value; } }
        public event Action<SignedSaveFile> FileSaved { add { m_FileSaved += value; } remove { m_FileSaved -= value; } }
        public event Action<SignedSaveFile, string> KeyRemoved { add { m_KeyRemoved += value; } remove { m_KeyRemoved -= value; } }
        public event Action<SignedSaveFile, string> ValueSet { add { m_ValueSet += value; } remove { m_ValueSet -= value; } }

        #region ISaveFile Implementation
        /// <summary>
        /// Loads the save file.
        /// </summary>
        public void Load()
        {
            // Read the content from the file...
            var incomingContent = ReadContentFromFile(this.m_FilePath);

            // A missing file, or a file whose JSON is not an object, leaves the current content
            // untouched.
            if (incomingContent != null)
            {
                // Content is replaced and FileLoaded raised only when the embedded signature
                // matches.
                if (IsSignatureValid(incomingContent, this.m_Salts))
                {
                    // Update the save content
                    this.m_Content = incomingContent;

                    // Trigger any listening events...
                    if (this.m_FileLoaded != null)
                        this.m_FileLoaded(this);
                }
                else
                {
                    // The exception carries both signatures and the Data JSON for reporting. The
                    // in-memory content is left unchanged.
                    var ExpectedSignature   = ComputeSignature(incomingContent, this.m_Salts);
                    var Signature           = GetEmbeddedSignature(incomingContent);
                    var SignedData          = GetSignedDataJson(incomingContent);

                    throw new InvalidSignatureException(Signature, ExpectedSignature, SignedData);
                }
            }
        }

        /// <summary>
        /// Saves the save file.
        /// </summary>
        public bool Save()
        {
            bool success = true;

            try
            {
                // Create a directory to store the save file if one doesn't exist...
                var directory = Path.GetDirectoryName(this.m_FilePath);
                // CreateDirectory does nothing when the directory already exists; a plain file name
                // has no directory part and is saved in the working directory.
                if (string.IsNullOrEmpty(directory) == false)
                    Directory.CreateDirectory(directory);

                // Create the signature & attach it to the content...
                var signature = ComputeSignature(this.m_Content, this.m_Salts);
                // Re-signed on every save so the signature matches the current Data. The Signature
                // entry itself is not part of the hash input, so replacing it does not change the
                // result.
                SetSignature(this.m_Content, signature);

                // Write the content to the save file...
                WriteContentToFile(this.m_FilePath, this.m_Content);
            }
            catch (Exception)
            {
                success = false;
                // Rethrown, so FileSaved is not raised and this method never returns false;
                // failures reach the caller as the exception.
                throw;
            }
            
            if (success && this.m_FileSaved != null)
                this.m_FileSaved(this);

            return success;
        }

        /// <summary>
        /// Empties the data cached for this save file.
        /// </summary>
        public void Clear()
        {
            // Only Data is emptied; Version and the file on disk stay as they are until Save.
            var data = GetSignedDataHashtable(this.m_Content);
            if (data != null)
            {
                lock (data)
                {
                    data.Clear();
                }
            }
        }

        /// <summary>
        /// Determines whether there's a key/value pair for the specified key.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns>True if there is a key/value pair for the specified key.</returns>
        public bool ContainsKey(string key)
        {
            var contains = false;
            var data = GetSignedDataHashtable(this.m_Content);
            if (data != null)
            {
                contains = data.ContainsKey(key);
            }

            return contains;
        }

        /// <summary>
        /// Removes the value associated with the given key.
        /// </summary>
        /// <param name="key">The key cooresponding to the key/value pair to remove.</param>
        public void Remove(string key)
        {
            var data = GetSignedDataHashtable(this.m_Content);
            if (data != null && data.ContainsKey(key))
            {
                lock (data)
                {
                    data.Remove(key);
                }

                // KeyRemoved fires only when the key existed.
                if (this.m_KeyRemoved != null)
                    this.m_KeyRemoved(this, key);
            }
        }
        #endregion

        #region Load Signed Save Methods
        /// <summary>
        /// Loads a float value from the save file (if one with the specified key exists).
        /// </summary>
        /// <param name="key">The key associated with the value.</param>
        /// <param name="defaultValue">The value to return if the key isn't found.</param>
        /// <returns>The float value stored at the specified key, if it can be found, otherwise the default value.</returns>
        public float Load(string key, float defaultValue)
        {
            return Load<float>(key, defaultValue);
        }

        /// <summary>
        /// Loads an int value from the save file (if one with the specified key exists).
        /// </summary>
        /// <param name="key">The key associated with the value.</param>
        /// <param name="defaultValue">The value to return if the key isn't found.</param>
        /// <returns>The int value stored at the specified key, if it can be found, otherwise the default value.</returns>
        public int Load(string key, int defaultValue)
        {
            return Load<int>(key, defaultValue);
        }

        /// <summary>
        /// Loads a string value from the save file (if one with the specified key exists).
        /// </summary>
        /// <param name="key">The key associated with the value.</param>
        /// <param name="defaultValue">The value to return if the key isn't found.</param>
        /// <returns>The string value stored at the specified key, if it can be found, otherwise the default value.</returns>
        public string Load(string key, string defaultValue)
        {
            return Load<string>(key, defaultValue);
        }
        #endregion

        #region Save Signed Save Data Methods
        /// <summary>
        /// Saves a key/value pair to the save file.
        /// </summary>
        /// <param name="key">The key to save.</param>
        /// <param name="value">The value to save.</param>
        public void Save(string key, object value)
        {
            var data = GetSignedDataHashtable(this.m_Content);
            
            if (data != null)
            {
                lock (data)
                {
                    // The indexer overwrites an existing key, where Hashtable.Add would throw.
                    data[key] = value;
                }

                // ValueSet fires on every call, even when the value is unchanged. Nothing is
                // written to disk.
                if(this.m_ValueSet != null)
                    this.m_ValueSet(this, key);
            }
        }

        /// <summary>
        /// Saves a key/value pair to the save file.
        /// </summary>
        /// <param name="key">The key to save.</param>
        /// <param name="value">The float value to save.</param>
        public void Save(string key, float value)
        {
            // Hash input formats both float and double as a round-trip double, so 0.1f contributes
            // "0.10000000149011612" either way.
            Save(key, (double)value);
        }
        #endregion

        #region Others...
        /// <summary>
        /// Sets the signed data.
        /// </summary>
        /// <param name="data">Data.</param>
        public void SetSignedData(Hashtable data)
        {
            var savedData = GetSignedDataHashtable(this.m_Content);
            if (savedData != null)
            {
                lock (savedData)
                {
                    savedData.Clear();
                    // Entries are replaced in place, so the same Data table object is kept. A null
                    // argument leaves it empty.
                    CopyEntries(data, savedData);
                }
            }
        }

        private static void CopyEntries(System.Collections.IDictionary source, System.Collections.IDictionary destination)
        {
            if (source != null && destination != null)
            {
                foreach (var entry in source)
                {
                    var e = (DictionaryEntry)entry;
                    destination[e.Key] = e.Value;
                }
            }
        }
       

        private static byte[] GetEmbeddedSignature(Hashtable content)
        {
            byte[] embeddedSignature = null;
            if (content != null)
            {
                var embeddedSignatureString = HashtableExtensions.GetValue<string>(content, Format.Signature.KEY);
                if (string.IsNullOrEmpty(embeddedSignatureString) == false)
                {
                    // Convert.FromBase64String throws FormatException on text that is not base64,
                    // and this propagates out of Load.
                    embeddedSignature = Convert.FromBase64String(embeddedSignatureString);
                }
            }
            return embeddedSignature;
        }

        private static Hashtable GetSignedDataHashtable(Hashtable content)
        {
            Hashtable signedData = null;

            if(content != null)
            {
                // Returns null when either level is missing, and every caller then does nothing.
                Hashtable signatureContent = HashtableExtensions.GetValue<Hashtable>(content, Format.Signed.KEY);
                if(signatureContent != null)
                {
                    signedData = HashtableExtensions.GetValue<Hashtable>(signatureContent, Format.Signed.Data.KEY);
                }
            }

            return signedData;
        }

        private static string GetSignedDataJson(Hashtable content)
        {
            string json = null;

            var dataHashtable = GetSignedDataHashtable(content);
            if(dataHashtable != null)
            {
                json = ToJsonString(dataHashtable);
            }

            return json;
        }

        private static Hashtable ReadContentFromFile(string filePath)
        {
            Hashtable hashtable = null;

            try
            {
                if (File.Exists(filePath))
                {
					// UTF-8 here must match the encoding used by WriteContentToFile.
					var json = File.ReadAllText(filePath, CharacterEncoding);
					if (json != null)
					{
						hashtable = ToHashtable(json);
					}
                }
            }
            catch (Exception e)
            {
                var message = string.Format("Failed to read content from file (\"{0}\")", filePath);
                // Read and parse failures surface as IOException with the path; a missing file
                // does not throw.
                throw new IOException(message, e);
            }

            return hashtable;
        }

        private static void SetSignature(Hashtable content, byte[] signature)
        {
            if (content != null && signature != null)
            {
                lock(content)
                {
                    // Stored at the top level, outside "Signed", so the signature is never part of
                    // its own hash input.
                    content[Format.Signature.KEY] = Convert.ToBase64String(signature);
                }
            }
        }

        private static Hashtable ToHashtable(string json)
        {
            return JsonUtilities.SolnoLin.jsonDecode(json) as Hashtable; 
        }

       
        private static string ToJsonString(Hashtable hashtable, bool sortKeys = false)
        {
            // Key order in the file does not matter, because PrepareHashInput sorts the keys
            // itself.
            return JsonUtilities.SolnoLin.jsonEncode(hashtable, false, sortKeys);
        }

        private static void WriteContentToFile(string filePath, Hashtable content)
        {
            try
            {
                // Null content or an empty path writes nothing and raises no error.
                if (content != null && string.IsNullOrEmpty(filePath) == false)
                {
                    string json = ToJsonString(content);
                    if (json != null)
                    {
                        File.WriteAllText(filePath, json, CharacterEncoding);
                    }
                }
            }
            catch (Exception e)
            {
                var message = string.Format("Failed to write content to file (\"{0}\")", filePath);
                throw new IOException(message, e);
            }
        }
        #endregion

        #region Helpers...
        private static class SaltTokens
        {
            public const string PREFIX = "SALT_PREFIX_PLACEHOLDER";
            public const string SUFFIX = "SALT_SUFFIX_PLACEHOLDER";
        }

        private static class Format
        {
            public static class Signature
            {
                public const string KEY = "Signature";
            }

            public static class Signed
            {
                public const string KEY = "Signed";

                public static class Data
                {
                    public const string KEY = "Data";
                }

                public static class Version
                {
                    public const string KEY = "Version";
                    /// <summary>
                    /// Only new content takes this value. A loaded file is hashed with the version
                    /// it carries.
                    /// </summary>
                    public const int VALUE = 1;
                }
            }
        }

        private static System.Text.Encoding CharacterEncoding
        {
            get
            {
                // The same UTF-8 encoding is used for the file text and the hash input bytes.
                return m_CharacterEncoding ?? (m_CharacterEncoding = System.Text.Encoding.UTF8);
            }
        }

        private HashAlgorithm HashAlgorithm
        {
            get
            {
                // Created on first use and reused by this instance.
                return m_HashAlgorithm ?? (m_HashAlgorithm = System.Security.Cryptography.SHA256.Create());
            }
        }

        private byte[] ComputeSignature(Hashtable content, params string[] salts)
        {
            byte[] signature = null;

            if (content != null)
            {
                var input = PrepareHashInput(content, salts);
                if (input != null)
                {
                    signature = this.HashAlgorithm.ComputeHash(input);
                }
            }

            return signature;
        }

        private Hashtable InitializeContentFormat(params string[] salts)
        {
            var format = new Hashtable();
            var signed = new Hashtable();

            signed[Format.Signed.Data.KEY] = new Hashtable();
            signed[Format.Signed.Version.KEY] = Format.Signed.Version.VALUE;
            format[Format.Signed.KEY] = signed;

            // Signing straight away means the fresh layout already passes IsSignatureValid.
            var signature = ComputeSignature(format, salts);
            SetSignature(format, signature);

            return format;
        }

        private bool IsSignatureValid(Hashtable content, params string[] salts)
        {
            var isValid = false;

            if (content != null)
            {
                var signature = GetEmbeddedSignature(content);
                // A missing or empty signature fails validation, so an unsigned file is rejected
                // by Load.
                if (signature != null)
                {
                    var input = PrepareHashInput(content, salts);
                    if (input != null)
                    {
                        var expectedSignature = this.HashAlgorithm.ComputeHash(input);
                        if (expectedSignature != null)
                        {
                            // SequenceEqual requires equal length and equal bytes.
                            isValid = signature.SequenceEqual(expectedSignature);
                        }
                    }
                }
            }

            return isValid;
        }

        private T Load<T>(string key, T defaultValue = default(T))
        {
            var value = defaultValue;
            var data = GetSignedDataHashtable(this.m_Content);
            
            if (data != null)
            {
                // defaultValue is also returned when the Data table itself is missing.
                value = HashtableExtensions.GetValue<T>(data, key, defaultValue);
            }

            return value;
        }

        private byte[] PrepareHashInput(Hashtable content, params string[] salts)
        {
            byte[] input = null;
            if (content != null)
            {
                var buffer = new StringBuilder();

                // The input is the prefix, the version, the sorted key/value pairs, the non-empty
                // salts and the suffix. For example, version 1, Data {"b": 2, "a": "x"} and salt
                // "s" give prefix + "1ax" + "b2" + "s" + suffix.
                buffer.Append(SaltTokens.PREFIX);

                var signed = HashtableExtensions.GetValue<Hashtable>(content, Format.Signed.KEY);
                if (signed != null)
                {
                    var version = HashtableExtensions.GetValue<int>(signed, Format.Signed.Version.KEY);
                    buffer.Append(version);

                    var data = HashtableExtensions.GetValue<Hashtable>(signed, Format.Signed.Data.KEY);
                    if (data != null)
                    {
                        var sortedData = new System.Collections.Generic.SortedDictionary<string, object>();
                        // Sorting makes the input independent of Hashtable enumeration order.
                        CopyEntries(data, sortedData);

                        foreach (var kvp in sortedData)
                        {
                            var value = kvp.Value;
                            if (value is double)
                            {
                                // "R" keeps every digit of the double, so a value that round-trips
                                // through the file hashes the same.
                                buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}{1:R}", kvp.Key, value);
                            }
                            else if (value is float)
                            {
                                buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}{1:R}", kvp.Key, (double)((float)value));
                            }
                            else
                            {
                                buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", kvp.Key, value);
                            }
                        }
                    }
                }

                if (salts != null)
                {
                    for (int i = 0, imax = salts.Length; i < imax; ++i)
                    {
                        var s = salts[i];
                        // Null or empty salts are skipped, so ("a", "", "b") hashes the same as
                        // ("a", "b").
                        if (!string.IsNullOrEmpty(s))
                        {
                            buffer.Append(salts[i]);
                        }
                    }
                }

                buffer.Append(SaltTokens.SUFFIX);

                var data2 = buffer.ToString();
                input = CharacterEncoding.GetBytes(data2);
            }
            return input;
        }
        #endregion
    }
}

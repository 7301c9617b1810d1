using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using TelraTia;
using TelraTia.CloudStorage;
using TelraTia.SaveManagerModule;
using TelraTia.SaveManagerModule.FileStorage;
using TelraTia.Settings.Configurations;

using TelraTia.SaveManagerModule.Telemetry;

using TelraTia.Extensions;

using System.IO;
using TelraTia.SaveManagerModule.FileStorage.Android;

/// Provides access to saved values and provides cloud support when the cloudstorage services are available.
public class SaveManager : MonoBehaviour
{
    // Constants ------------------------------------------------------------------

    private const string OBSOLETE_MESSAGE = "This functionality is deprecated. Use the appropriate analogue in TelraTia.Settings.Configurations.UserPreferences.";

    private const string SAVE_FILE_DIRECTORY_NAME      = "SaveManager";
    private const string ENCRYPTED_SAVE_FILE_NAME      = "appSaveFile";
    private const string ENCRYPTED_SAVE_FILE_EXTENSION = ".bsesf";
    private const string SIGNED_SAVE_FILE_EXTENSION    = ".ssf";

    // Comparison Constants
    private const int DEFAULT_COMPARE_INT_VALUE = int.MaxValue;
    private const float DEFAULT_COMPARE_FLOAT_VALUE = float.MaxValue;

    // Static Members -------------------------------------------------------------

    public static bool m_Loaded = false;

    // Tag used for filtering signed save file events in telemetry.
    private static string SIGNED_SAVE_FILE_DEBUG_TAG = typeof(SignedSaveFile).Name;

    // Reference to the instance of this class.
    // Will create if it doesn't already exist.
    private static SaveManager m_Instance = null;

    /// Whether the device's unique identifier is used as the encryption key of the save file.
    public static bool m_UseUniqueIdentifierInEncryption = true;

    // END Static Members ---------------------------------------------------------

    // Private members ------------------------------------------------------------
    // create objects for cloud and secure save support
    // neither of which are available when a stored value is flagged using the keycode
    private ISaveFile           m_SecureSaveFile = null;
    private CloudSyncListener   m_CloudSyncListener = null;

    // Thread safety objects.
    private Queue<KeyValuePair<string, object>> m_SaveQueue = new Queue<KeyValuePair<string, object>>();

    private HashSet<string> m_CloudKeys = new HashSet<string>();
    private CloudStorage    m_CloudStorage = new CloudStorage();

    private HashSet<string> m_SecureKeys = new HashSet<string>();
    // END Private members ------------------------------------------------------------

    #region User Preferences


    /// Returns the current setting for whether or not the app is allowed to use cell data.
    public bool IsCellDataEnabled
    {
        get
        {
            return UserPreferences.MobileDataEnabled;
        }

        set
        {
            UserPreferences.MobileDataEnabled = value;
        }
    }

    /// Returns the current setting for whether or not music should play.
    public bool IsMusicOn
    {
        get
        {
            return UserPreferences.MusicEnabled;
        }

        set
        {
            UserPreferences.MusicEnabled = value;
        }
    }

    /// Returns the current setting for whether or not sound effects should play.
    public bool IsSFXOn
    {
        get
        {
            return UserPreferences.SoundEffectsEnabled;
        }

        set
        {
            UserPreferences.SoundEffectsEnabled = value;
        }
    }


    /// Returns the current setting for playing voiceover sound effects.
    public bool IsVOSFXOn
    {
        get
        {
            return UserPreferences.VoiceoversEnabled;
        }

        set
        {
            UserPreferences.VoiceoversEnabled = value;
        }
    }

    #endregion // User Preferences

    #region Event Delegates

    private event System.Action m_OnLoad = null;

    /// Delegate called if another class needs to wait for the save manager to load.
    public event System.Action OnLoad
    {
        add
        {
            m_OnLoad += value;
        }

        remove
        {
            m_OnLoad -= value;
        }
    }

    #endregion // Event Delegates

    // Utility Methods ------------------------------------------------------------

    /// @brief Returns true if the SaveManager has not been instantiated.
    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }

    /// Singleton.  Will instantiate if it does not already exist.
    public static SaveManager Instance
    {
        get
        {
            if(m_Instance == null)
            {
                // Check for an already existing instance on another GameObject.
                GameObject saveFile = GameObject.Find(SAVE_FILE_DIRECTORY_NAME);

                // Create new instance on a new GameObject in the scene.
                if (saveFile == null)
                {
                    saveFile = new GameObject(SAVE_FILE_DIRECTORY_NAME);
                }

                m_Instance = saveFile.GetComponent<SaveManager>();

                if (m_Instance == null)
                {
                    m_Instance = saveFile.AddComponent<SaveManager>();
                }

                // Keeps the object alive while loading new scenes.
                DontDestroyOnLoad(m_Instance.gameObject);
            }

            return m_Instance;
        }
    }

    /// Singleton check.
    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;

            // Initialize on wake.
            if (!m_Loaded)
            {
                Load();
            }

        }
        else
        {
            Debug.LogWarning("Duplicate SaveManager Instance found! Removing this instance.");
            Debug.LogWarning("Now using SaveManager: " + m_Instance.gameObject.name, m_Instance.gameObject);
            Destroy(gameObject);
        }
    }

    /// Clean up references.
    /// Remove singleton instance and its loaded flag, so that the next instance loads again.
    private void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
            m_Loaded = false;
        }

        m_CloudKeys.Clear();
        m_CloudKeys = null;

        m_SecureKeys.Clear();
        m_SecureKeys = null;

        m_SecureSaveFile = null;
    }

    /// Save when the app goes to sleep.
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Save();
        }
    }

    /// Save when the app quits.
    private void OnApplicationQuit()
    {
        Save();
    }

    /// Push queued values to their save locations.
    private void Update()
    {
        WaitForSaves();
    }

    // END Utility Methods --------------------------------------------------------

    // Helpers --------------------------------------------------------------------

    //if we aren't loaded, init and sync
    //create objects for lists used in this class
    /// Load the cloud storage and secure save object.
    public void Load()
    {
        if (m_CloudStorage != null && !m_Loaded)
        {
            m_CloudStorage.Init();
            m_CloudStorage.Sync();
        }

        if (m_CloudKeys == null && !m_Loaded)
        {
            m_CloudKeys = new HashSet<string>();
        }

        m_Loaded = true;
        m_SecureSaveFile = LoadFile();

        if (m_OnLoad != null)
        {
            m_OnLoad();
        }
    }

    /// Saves all the data in the instantiated file object, if the signed file was not rejected.
    public void Save()
    {
        if (m_SecureSaveFile != null)
        {
            SaveFile(m_SecureSaveFile);
        }
    }

    /// This services sync is invalid for windows store app - there won't be any changes
    /// Purpose of this method is to exit cloud storage work in a particular scene before engaging with app
    /// sleep.
    public void SyncCloudService()
    {
        if (m_CloudStorage != null)
        {
            m_CloudStorage.Sync();
        }
    }

    /// Clears unencrypted save data.
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    /// @brief Does nothing; kept so existing callers still compile.
    ///
    /// @warning The ESF holds purchase data and must never be cleared.
    ///
    [System.Obsolete("Do NOT clear the ESF! Purchase data is stored here. Please call SaveManager.Instance.Remove(encryptedKey) for the values you wish to remove.")]
    public void ClearEncryptedSaveFile()
    {
    }

    /// Resets the save manager.
    public void Reset()
    {
        ClearPlayerPrefs();
        Load();
    }

    // END Helpers ----------------------------------------------------------------

    // Keycode Helper Methods -----------------------------------------------------


    /// Given an key we add to the cloud key list to be saved and loaded accordingly.
    /// If the alt parameter is true it also adds it to the secure key list to be saved and loaded accordingly.
    /// Make sure to only give the save manager one key of one origin type.
    public void AddCloudKey(string key, bool useEncryption)
    {
        m_CloudKeys.Add(key);

        if (useEncryption)
        {
            AddEncryptedKey(key);
        }

        RegisterCloudSync();
    }

    /// If the cloud keys are registered we save them to the cloud account and sync the change
    public void SyncCloudValues()
    {
        foreach (string key in m_CloudKeys)
        {
            // if this is a keycode, save it to the cloud
            if (PlayerPrefs.HasKey(key) || m_SecureKeys.Contains(key))
            {
                int intVal = LoadLocal(key, DEFAULT_COMPARE_INT_VALUE);

                if (intVal != DEFAULT_COMPARE_INT_VALUE)
                {
                    m_CloudStorage.Save(key, intVal);
                }
                else
                {
                    float floatval = LoadLocal(key, DEFAULT_COMPARE_FLOAT_VALUE);

                    if (!Mathf.Approximately(floatval, DEFAULT_COMPARE_FLOAT_VALUE))
                    {
                        m_CloudStorage.Save(key, floatval);
                    }
                    else
                    {
                        string strval = LoadLocal(key, string.Empty);

                        if (!string.IsNullOrEmpty(strval))
                        {
                            m_CloudStorage.Save(key, strval);
                        }
                    }
                }
            }
        }

        m_CloudStorage.Sync();
    }

    /// Flag key values that should be stored in the secure save file.
    public void AddEncryptedKey(string key)
    {
        m_SecureKeys.Add(key);

        if (PlayerPrefs.HasKey(key) && m_SecureSaveFile != null)
        {
            object o = PlayerPrefs.GetInt(key, DEFAULT_COMPARE_INT_VALUE);

            if ((int)o == DEFAULT_COMPARE_INT_VALUE)
            {
                o = PlayerPrefs.GetFloat(key, DEFAULT_COMPARE_FLOAT_VALUE); 

                if ((float)o == DEFAULT_COMPARE_FLOAT_VALUE)
                {
                    o = PlayerPrefs.GetString(key, string.Empty);
                }
            }

            m_SecureSaveFile.Save(key, o);
            PlayerPrefs.DeleteKey(key);
        }
    }

    /// Checks to see if the encrypted save file (ESF) has a record of the given encrypted key.
    public bool ContainsEncryptedKey(string key)
    {
        bool containsKey = false;

        if (m_SecureSaveFile != null)
        {
            containsKey = m_SecureSaveFile.ContainsKey(key);
        }

        return containsKey;
    }

    // END Keycode Helper Methods -------------------------------------------------


    // Save Methods ---------------------------------------------------------------

    // Save bool by converting it to a value of 1 or 0.
    public void Save(string key, bool val)
    {
        Save(key, val ? 1 : 0);
    }

    //store a value in our save manager object
    //if we are using iCloud and this key is flagged as one to be saved in the cloud
    //add this value to iCloud
    //if the key is to be secure, either save it in the ESF or encrypt it and save it in player prefs
    //if nothing else is true than just save it straight to player prefs
    // Save integer.
    public void Save(string key, int val)
    {
        if (m_CloudKeys != null && m_CloudKeys.Contains(key) && m_CloudStorage != null)
        {
            m_CloudStorage.Save(key, val);
        }

        if (m_SecureKeys.Contains(key))
        {
            if (m_SecureSaveFile != null)
            {
                m_SecureSaveFile.Save(key, val);
            }
            else
            {
                EncryptedPlayerPrefs.SetValue(key, val.ToString());
            }
        }
        else
        {
            PlayerPrefs.SetInt(key, val);
        }
    }

    //store a value in our save manager object
    //if we are using iCloud and this key is flagged as one to be saved in the cloud
    //add this value to iCloud
    //if the key is to be secure, either save it in the ESF or encrypt it and save it in player prefs
    //if nothing else is true than just save it straight to player prefs
    // Save float.
    public void Save(string key, float val)
    {
        if (m_CloudKeys != null && m_CloudKeys.Contains(key) && m_CloudStorage != null)
        {
            m_CloudStorage.Save(key, val);
        }

        if (m_SecureKeys.Contains(key))
        {
            if (m_SecureSaveFile != null)
            {
                m_SecureSaveFile.Save(key, val);
            }
            else
            {
                EncryptedPlayerPrefs.SetValue(key, val.ToString());
            }
        }
        else
        {
            PlayerPrefs.SetFloat(key, val);
        }
    }

    //store a value in our save manager object
    //if we are using iCloud and this key is flagged as one to be saved in the cloud
    //add this value to iCloud
    //if the key is to be secure, either save it in the ESF or encrypt it and save it in player prefs
    //if nothing else is true than just save it straight to player prefs
    // Save string.
    public void Save(string key, string val)
    {
        if (m_CloudKeys != null && m_CloudKeys.Contains(key) && m_CloudStorage != null)
        {
            m_CloudStorage.Save(key, val);
        }

        if (m_SecureKeys.Contains(key))
        {
            if (m_SecureSaveFile != null)
            {
                m_SecureSaveFile.Save(key, val);
            }
            else
            {
                EncryptedPlayerPrefs.SetValue(key, val);
            }
        }
        else
        {
            PlayerPrefs.SetString(key, val);
        }
    }

    //when this method is called, add it to the save queue to be saved as 
    //the Update() loop is running and the save manager is watching for this and will push the key value
    //pair object to the appropriate save memory location
    // Save threadsafe value.
    public void SaveThreadSafe(string key, object val)
    {
        lock (m_SaveQueue)
        {
            m_SaveQueue.Enqueue(new KeyValuePair<string, object>(key, val));
        }
    }

    // END Save Methods -----------------------------------------------------------

    // Load Methods ---------------------------------------------------------------

    // Load boolean by converting it from the 1 or 0 value.
    public bool Load(string key, bool defaultValue)
    {
        return Load(key, defaultValue ? 1 : 0) > 0;
    }

    //attemp to load the key value from all storage services first
    //once we have the local value and the secure value loaded in, grab the value for comparison
    //if the variable does not equal the default value, then update the cloud storage value and save the player prefs version of the value
    //return the loaded value
    // Load integer.
    public int Load(string key, int defaultValue)
    {
        int result = LoadLocal(key, defaultValue);

        if (m_CloudKeys != null && m_CloudKeys.Contains(key) && m_CloudStorage != null)
        {
            result = m_CloudStorage.Load(key, result);
            Save(key, result);
        }

        return result;
    }

    //load a key from each of the available methods
    public int LoadLocal(string key, int defaultValue)
    {
        int result = defaultValue;

        // if this value is encrypted, attempt to load it with the player prefs encryptor
        // else load it from player prefs given the appropriate default value
        if (m_SecureKeys.Contains(key))
        {
            if (m_SecureSaveFile != null)
            {
                result = m_SecureSaveFile.Load(key, defaultValue);
            }
            else if (!int.TryParse(EncryptedPlayerPrefs.GetValue(key), out result))
            {
                result = defaultValue;
            }
        }
        else
        {
            result = PlayerPrefs.GetInt(key, defaultValue);
        }

        return result;
    }

    public void DebugClearCloudStorage()
    {
        m_CloudStorage.ClearCloudAccount();
    }

    // This method checks for a registered keycode for this SaveManager instance
    public bool ContainsKey(string KeyCode)
    {
        bool keyExists = m_CloudKeys.Contains(KeyCode);
        keyExists |= m_SecureKeys.Contains(KeyCode) ;
        keyExists |= PlayerPrefs.HasKey(KeyCode);
        
        return keyExists;
    }
    
    //all of load methods have this method flow, first they try to load locally
    //then the check to see if it is in the cloud hashset
    //if so then they will atttemp to load from cloud, if loaded return from cloud
    //otherwise return local
    //have to pass correct values for comparison to data returned from local and cloud
    //this means strings do not just return something and numbers are checked for uniqueness as 
    //they will all return 0 if empty except the cloud storage returns corret data for comparison
    //to identify the actually loaded value
    // Load float.
    public float Load(string key, float defaultValue)
    {
        float result = LoadLocal(key, defaultValue);

        if (m_CloudKeys != null && m_CloudKeys.Contains(key) && m_CloudStorage != null)
        {
            result = m_CloudStorage.Load(key, result);
            Save(key, result);
        }

        return result;
    }

    /// Attempts to load from each possible save medium for the provided key and default value.
    public float LoadLocal(string key, float defaultValue)
    {
        float result = defaultValue;

        // if this value is encrypted, attempt to load it with the player prefs encryptor
        // else load it from player prefs given the appropriate default value
        if (m_SecureKeys.Contains(key))
        {
            if (m_SecureSaveFile != null)
            {
                result = m_SecureSaveFile.Load(key, defaultValue);
            }
            else if (!float.TryParse(EncryptedPlayerPrefs.GetValue(key), out result))
            {
                result = defaultValue;
            }
        }
        else
        {
            result = PlayerPrefs.GetFloat(key, defaultValue);
        }

        return result;
    }

    //all of load methods have this method flow, first they try to load locally
    //then the check to see if it is in the cloud hashset
    //if so then they will atttemp to load from cloud, if loaded return from cloud
    //otherwise return local
    //have to pass correct values for comparison to data returned from local and cloud
    //this means strings do not just return something and numbers are checked for uniqueness as 
    //they will all return 0 if empty except the cloud storage returns corret data for comparison
    //to identify the actually loaded value
    //store result from attempted local load values
    // Load string.
    public string Load(string key, string defaultValue)
    {
        string result = LoadLocal(key, defaultValue);

        if (m_CloudKeys != null && m_CloudKeys.Contains(key) && m_CloudStorage != null)
        {
            result = m_CloudStorage.Load(key, result);
            Save(key, result);
        }

        return result;
    }

    /// Attemps to load from each possible load location for the provided key and default value.
    public string LoadLocal(string key, string defaultValue)
    {
        string result;

        // if this value is encrypted, attempt to load it with the player prefs encryptor
        // else load it from player prefs given the appropriate default value
        if (m_SecureKeys.Contains(key))
        {
            if (m_SecureSaveFile != null)
            {
                result = m_SecureSaveFile.Load(key, defaultValue);
            }
            else
            {
                result = EncryptedPlayerPrefs.GetValue(key);

                if (result == null)
                {
                    result = defaultValue;
                }
            }
        }
        else
        {
            result = PlayerPrefs.GetString(key, defaultValue);
        }

        return result;
    }

    /// Remove a given key from the save manager
    /// If the key is encrypted, attempt to remove it from the ESF and the keyring to ensure it is removed.
    public void Remove(string key)
    {
        // if this key is a cloud key then remove
        if (m_CloudKeys.Contains(key))
        {
            m_CloudKeys.Remove(key);
        }

        // if this key was a secure key, remove it. Otherwise remove it from player prefs.
        if (m_SecureKeys.Contains(key))
        {
            m_SecureKeys.Remove(key);

            if (m_SecureSaveFile != null)
            {
                m_SecureSaveFile.Remove(key);
            }
            else
            {
                EncryptedPlayerPrefs.RemoveKey(key);
            }
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    // END Load Methods -----------------------------------------------------------

    // Callbacks ------------------------------------------------------------------

    /// Checks to see if there are any objects that are to be saved to memory.
    /// sends them to the save out save method objects as necessary.
    private void WaitForSaves()
    {
        if (m_SaveQueue.Count > 0)
        {
            KeyValuePair<string, object> kvp;
            lock (m_SaveQueue)
            {
                kvp = m_SaveQueue.Dequeue();
            }

            if (!kvp.Equals(default(KeyValuePair<string, object>)))
            {
                System.Type valType = kvp.Value.GetType();

                if (valType == typeof(int))
                {
                    Save(kvp.Key, (int)kvp.Value);
                }
                else if (valType == typeof(float))
                {
                    Save(kvp.Key, (float)kvp.Value);
                }
                else if (valType == typeof(bool))
                {
                    Save(kvp.Key, (bool)kvp.Value);
                }
                else if (valType == typeof(string))
                {
                    Save(kvp.Key, (string)kvp.Value);
                }
            }
        }
    }

    /// Registers the instance to update its values when storage operations happens with the cloud.
    private void RegisterCloudSync()
    {
        if (m_CloudSyncListener == null)
        {
            m_CloudSyncListener = gameObject.AddComponent<CloudSyncListener>();
        }
    }

    // END Callbacks --------------------------------------------------------------

    // File Methods ---------------------------------------------------------------

    /// Try to load the signed save file.
    /// If the signed save file is invalid, return null.
    private static SignedSaveFile LoadSignedSaveFile()
    {
        SignedSaveFile file = null;

        string signedSaveFileName = Path.ChangeExtension(ENCRYPTED_SAVE_FILE_NAME, SIGNED_SAVE_FILE_EXTENSION);

        string filePath = PathHelper.Combine(AndroidFileStorage.InternalFilesPath,
                                             SAVE_FILE_DIRECTORY_NAME,
                                             signedSaveFileName);

        if (!string.IsNullOrEmpty(filePath))
        {
            file = new SignedSaveFile(filePath, new string[] { SystemInfo.deviceUniqueIdentifier });
        }

        try
        {
            file.Load();
        }
        catch (InvalidSignatureException e)
        {
            SaveManagerTelemetry.SendException(SIGNED_SAVE_FILE_DEBUG_TAG, e);

            file = null;
        }
        catch (System.Exception e)
        {
            SaveManagerTelemetry.SendException(SIGNED_SAVE_FILE_DEBUG_TAG,
                                               SaveManagerTelemetry.eEventType.SAVE_FILE_READ_EXCEPTION,
                                               e);

            file = null;
        }

        return file;
    }

    /// Loads the signed save file, upgrading the old encrypted save file into it if one exists.
    private static ISaveFile LoadFile()
    {
        SignedSaveFile file = LoadSignedSaveFile();
        EncryptedSaveFile oldFile = LoadEncryptedSaveFile();

        AttemptFileFormatUpgrade(oldFile, file);

        return file;
    }

    /// Loads the old encrypted save file (ESF) if it exists, so it can be upgraded.
    private static EncryptedSaveFile LoadEncryptedSaveFile()
    {
        EncryptedSaveFile encryptedFile = null;

        //Final list of save locations, in order of preference
        IList<string> paths = new string[]
        {
        #if UNITY_ANDROID
            AndroidFileStorage.InternalFilesPath,
            AndroidFileStorage.ExternalFilesPath,
        #else
            Application.persistentDataPath
        #endif
        };

        string saveFileName = Path.ChangeExtension(ENCRYPTED_SAVE_FILE_NAME,
                                                   ENCRYPTED_SAVE_FILE_EXTENSION);

        string filePath = null;

        // Find the first location that holds an encrypted save file.
        for (int i = 0; i < paths.Count; ++i)
        {
            string path = paths[i];

            if (!string.IsNullOrEmpty(path))
            {
                string tmpFilePath = PathHelper.Combine(path,
                                                        SAVE_FILE_DIRECTORY_NAME,
                                                        saveFileName);
#if UNITY_ANDROID
                if (AndroidFileStorage.FileExists(tmpFilePath))
#else
                if (File.Exists(tmpFilePath))
#endif
                {
                    filePath = tmpFilePath;

                    break;
                }
            }
        }

        if (!string.IsNullOrEmpty(filePath))
        {
            //It might exist according to the file storage but File.Exists might return false, so double check
            if (File.Exists(filePath) || AndroidFileStorage.FileExists(filePath))
            {
                encryptedFile = new EncryptedSaveFile(SAVE_FILE_DIRECTORY_NAME, ENCRYPTED_SAVE_FILE_NAME);
            }
        }

        return encryptedFile;
    }

    /// Attempts to upgrade the encrypted save file (ESF) to the signed save file (SSF).
    /// The ESF is deleted once all of its keys are present in the SSF.
    private static void AttemptFileFormatUpgrade(EncryptedSaveFile source, SignedSaveFile destination)
    {
        if (source != null)
        {
            bool upgradeSucceeded = false;

            // Save the values from the old file into the new file if the new file is not null
            if (destination != null)
            {
                //Because the data is private, we get a copy of its key values to append to the new SSF
                Hashtable oldData = source.CopyData();

                if (oldData != null)
                {
                    try
                    {
                        destination.SetSignedData(oldData);
                        destination.Save();
                        destination.Load();
                        upgradeSucceeded = true;

                        //Now check to see if the new SSF has all the keys that were in the old ESF
                        foreach (object key in oldData.Keys)
                        {
                            string keyString = key as string;
                            upgradeSucceeded &= destination.ContainsKey(keyString);
                        }
                    }
                    catch (System.Exception e)
                    {
                        upgradeSucceeded = false;
                        SaveManagerTelemetry.SendException(SIGNED_SAVE_FILE_DEBUG_TAG,
                                                           SaveManagerTelemetry.eEventType.MODULE_UPDATE_FAILURE,
                                                           e);
                    }
                }
            }

            if (upgradeSucceeded)
            {
                SaveManagerTelemetry.SendEvent(SIGNED_SAVE_FILE_DEBUG_TAG,
                                               SaveManagerTelemetry.eEventType.MODULE_UPDATE_SUCCESS);

                source.Delete();
            }
            else
            {
                SaveManagerTelemetry.SendEvent(SIGNED_SAVE_FILE_DEBUG_TAG,
                                               SaveManagerTelemetry.eEventType.MODULE_UPDATE_FAILURE);
            }
        }
    }

    /// Writes the given save file, reporting failures to telemetry.
    private static void SaveFile(ISaveFile file)
    {
        try
        {
            file.Save();
        }
        catch (System.Exception e)
        {
            SaveManagerTelemetry.SendException(SIGNED_SAVE_FILE_DEBUG_TAG,
                                               SaveManagerTelemetry.eEventType.SAVE_FILE_WRITE_EXCEPTION,
                                               e);
        }
    }
}

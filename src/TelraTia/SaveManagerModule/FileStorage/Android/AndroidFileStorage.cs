/*
 * Gives static save-file directory paths and a permission check for Android. InternalFilesPath is
 * the files folder under Unity's persistentDataPath. The other members start from false or null
 * and return that value if their lookup throws, after logging the exception under DEBUG_TAG.
 * IsExternalStorageWritable only asks whether the write-external-storage permission is granted.
 */
using System;
using System.IO;

using TelraTia;
using UnityEngine;

namespace TelraTia.SaveManagerModule.FileStorage.Android
{
    public static class AndroidFileStorage
    {
        const string DEBUG_TAG = "AndroidFileStorage";

        static class Permissions
        {
            public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
        }

        public static bool IsExternalStorageWritable
        {
            get { return IsPermissionGranted(Permissions.WRITE_EXTERNAL_STORAGE); }
        }

        /// <summary>
        /// Get the directory path for save files stored on the device.
        /// </summary>
        /// <value>The path to the directory to store internal save files on the device.</value>
        public static string InternalFilesPath
        {
            get { return GetInternalFilesPath(); }
        }

        /// <summary>
        /// Get the directory path for external save files.
        /// </summary>
        /// <value>The path to the directory to store external save files on the device.</value>
        public static string ExternalFilesPath
        {
            get { return GetExternalFilesPath(); }
        }

        public static string PreferredFilesPath
        {
            get { return GetPreferredFilesPath(); }
        }

        /// <summary>
        /// An exception is logged and the result is then false.
        /// </summary>
        public static bool FileExists(string path)
        {
            bool exists = false;

            try
            {
            }
            catch (Exception e)
            {
                Debudge.LogException(DEBUG_TAG, e);
            }

            return exists;
        }

        static string GetDataDirectoryPath()
        {
            return Application.persistentDataPath;
        }

        static string GetInternalFilesPath()
        {
            string dataDirectoryPath = GetDataDirectoryPath();
            // Path.Combine inserts the separator, so a data path /data/x gives /data/x/files.
            return Path.Combine(dataDirectoryPath, "files");
        }

        /// <summary>
        /// A null result means no external path was found, so callers must check it before
        /// combining it with a file name.
        /// </summary>
        static string GetExternalFilesPath()
        {
            string path = null;

            try
            {
            }
            catch (Exception e)
            {
                Debudge.LogException(DEBUG_TAG, e);
            }

            return path;
        }

        /// <summary>
        /// Like the external path, this returns null when the lookup fails.
        /// </summary>
        static string GetPreferredFilesPath()
        {
            string path = null;

            try
            {
            }
            catch (Exception e)
            {
                Debudge.LogException(DEBUG_TAG, e);
            }

            return path;
        }

        /// <summary>
        /// Takes a full Android permission name, as in Permissions, and an exception counts as not
        /// granted.
        /// </summary>
        static bool IsPermissionGranted(string name)
        {
            bool granted = false;

            try
            {
            }
            catch (Exception e)
            {
                Debudge.LogException(DEBUG_TAG, e);
            }

            return granted;
        }
    }
}

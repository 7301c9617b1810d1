/*
 * Checks that the save manager keeps values across simulated app runs on one data folder. Each
 * test points the persistent data path at that folder and writes through SaveManager.Instance. A
 * run ends by broadcasting OnApplicationQuit and stepping a frame, and the next run reads back
 * from the same folder. Values under keys registered as encrypted land in a signed file under
 * files/SaveManager. The tests check that an edited signed file is rejected and reported, that an
 * old encrypted file is moved over and deleted, and that cloud values replace local ones.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TelraTia.SaveManagerModule.FileStorage;
using TelraTia.Utilities;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// SaveManager as the game calls it, over a data folder; a "run" ends with the app quitting and
    /// the next one starts with fresh managers on the same folder.
    /// </summary>
    public class SaveTests : InProcessTest
    {
        /// <summary>
        /// Destroys any current SaveManager so that the next SaveManager.Instance builds a fresh
        /// manager on dataDir. It returns the folder so the first call can keep a newly made
        /// directory for later runs.
        /// </summary>
        private static string StartRun(string dataDir)
        {
            if (!SaveManager.IsInstanceNull)
            {
                Object.DestroyImmediate(SaveManager.Instance.gameObject);
            }
            Application.persistentDataPath = Path.GetTempPath();
            Application.persistentDataPath = dataDir;
            return dataDir;
        }

        /// <summary>
        /// Sends OnApplicationQuit to every object and steps one frame. The tests rely on this to
        /// write the save file, because the next run only sees what reached disk.
        /// </summary>
        private static void QuitRun()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.Step();
        }

        /// <summary>
        /// Points Engine.Output at the returned list so every engine line is collected. The caller
        /// must put Console.WriteLine back in a finally block, or later output keeps going into
        /// this list.
        /// </summary>
        private static List<string> Capture()
        {
            var lines = new List<string>();
            Engine.Output = lines.Add;
            return lines;
        }

        [Fact]
        public void PlainAndSecureValuesComeBackOnTheNextRun()
        {
            string dir = StartRun(HostRun.NewDataDir());
            // Gems is registered as encrypted before it is saved. The registration is repeated
            // after the restart because it was made on the destroyed manager.
            SaveManager.Instance.AddEncryptedKey("Gems");
            SaveManager.Instance.Save("Gems", 12);
            SaveManager.Instance.Save("Speed", 0.1f);
            SaveManager.Instance.Save("Name", "Rex");
            QuitRun();

            StartRun(dir);
            SaveManager.Instance.AddEncryptedKey("Gems");
            // Speed and Name were never registered as encrypted, yet all three values must come
            // back, so plain keys also survive the restart.
            Assert.True(File.Exists(Path.Combine(dir, "files", "SaveManager", "appSaveFile.ssf")));
            Assert.Equal(12, SaveManager.Instance.Load("Gems", 0));
            Assert.Equal(0.1f, SaveManager.Instance.Load("Speed", 0f));
            Assert.Equal("Rex", SaveManager.Instance.Load("Name", string.Empty));
        }

        [Fact]
        public void TamperedSignedFileIsRejectedAndReported()
        {
            string dir = StartRun(HostRun.NewDataDir());
            SaveManager.Instance.AddEncryptedKey("Gems");
            SaveManager.Instance.Save("Gems", 12);
            QuitRun();
            string file = Path.Combine(dir, "files", "SaveManager", "appSaveFile.ssf");
            // Replacing the text 12 with 99 changes the stored value without changing its hash, so
            // the next run must detect the mismatch.
            File.WriteAllText(file, File.ReadAllText(file).Replace("12", "99"));

            List<string> output = Capture();
            try
            {
                StartRun(dir);
                SaveManager.Instance.AddEncryptedKey("Gems");
                // A rejected file gives the default 0 rather than the edited 99.
                Assert.Equal(0, SaveManager.Instance.Load("Gems", 0));
                QuitRun();
            }
            finally
            {
                Engine.Output = System.Console.WriteLine;
            }
            // The rejection must show up as an analytics event line carrying MISMATCHED_HASH. The
            // quit's save must not log a write exception.
            Assert.Contains(output, l => l.StartsWith("[flurry] event ") && l.Contains("MISMATCHED_HASH"));
            Assert.DoesNotContain(output, l => l.Contains("SAVE_FILE_WRITE_EXCEPTION"));
        }

        [Fact]
        public void OldEncryptedFileIsUpgradedOnce()
        {
            string dir = StartRun(HostRun.NewDataDir());
            // Writes Gems=7 straight into the old encrypted format, which sits at
            // SaveManager/appSaveFile.bsesf without the files folder.
            new EncryptedSaveFile("SaveManager", "appSaveFile").Save("Gems", 7);
            string oldFile = Path.Combine(dir, "SaveManager", "appSaveFile.bsesf");
            Assert.True(File.Exists(oldFile));

            // By the time Gems loads as 7, the old file must be gone and the key must be in the
            // new signed file.
            SaveManager.Instance.AddEncryptedKey("Gems");
            Assert.Equal(7, SaveManager.Instance.Load("Gems", 0));
            Assert.False(File.Exists(oldFile));
            Assert.Contains("Gems", File.ReadAllText(Path.Combine(dir, "files", "SaveManager", "appSaveFile.ssf")));
        }

        [Fact]
        public void AnOldFileKeepsARemovalAndIsKeptWhenItCannotBeRead()
        {
            string dir = StartRun(HostRun.NewDataDir());
            var oldFile = new EncryptedSaveFile("SaveManager", "appSaveFile");
            oldFile.Save("Stars", 3);
            // A removal in the old format must persist, so a second EncryptedSaveFile on the same
            // path no longer sees Stars.
            oldFile.Remove("Stars");
            Assert.False(new EncryptedSaveFile("SaveManager", "appSaveFile").ContainsKey("Stars"));

            oldFile.Save("Gems", 7);
            // Holding the old file open with FileShare.None makes it unreadable while the manager
            // starts. The move must then leave the file in place, so the next run, with the lock
            // released, still recovers Gems=7.
            using (File.Open(Path.Combine(dir, "SaveManager", "appSaveFile.bsesf"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                SaveManager.Instance.AddEncryptedKey("Gems");
            }
            StartRun(dir);
            SaveManager.Instance.AddEncryptedKey("Gems");
            Assert.Equal(7, SaveManager.Instance.Load("Gems", 0));
        }

        [Fact]
        public void ASignedFileWithoutAFolderSavedUnderACommaLocaleLoadsUnderADotLocale()
        {
            string name = Path.GetRandomFileName() + ".ssf";
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Saving under de-DE, where the decimal separator is a comma, and loading under
                // the invariant culture shows that the file does not depend on the current
                // culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var file = new SignedSaveFile(name, "salt");
                file.Save("Speed", 0.5);
                // Save(key, value) only records the value. The parameterless Save writes the file,
                // and a new instance must call Load() before its values are read.
                file.Save();
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                var loaded = new SignedSaveFile(name, "salt");
                loaded.Load();
                Assert.Equal(0.5f, loaded.Load("Speed", 0f));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.Delete(name);
            }
        }

        [Fact]
        public void CloudValuesWinOverLocalOnes()
        {
            string dir = StartRun(HostRun.NewDataDir());
            SaveManager.Instance.AddCloudKey("Stars", false);
            SaveManager.Instance.Save("Stars", 3);
            SaveManager.Instance.SyncCloudService();
            // Writing 5 into the cloud store's JSON file between two syncs changes the cloud value
            // behind the manager. The second sync must copy it into both the manager and
            // PlayerPrefs.
            File.WriteAllText(Path.Combine(dir, "CloudKeyValueStore.json"), "{\"Stars\": 5}");
            SaveManager.Instance.SyncCloudService();

            Assert.Equal(5, SaveManager.Instance.Load("Stars", 0));
            Assert.Equal(5, PlayerPrefs.GetInt("Stars", 0));
        }

        [Fact]
        public void ASaveManagerMadeAgainLoadsTheSignedFile()
        {
            StartRun(HostRun.NewDataDir());
            SaveManager.Instance.AddEncryptedKey("Gems");
            SaveManager.Instance.Save("Gems", 12);
            // The explicit Save writes the signed file without a quit. Destroying the manager then
            // makes SaveManager.Instance build a new one, which must read that file.
            SaveManager.Instance.Save();
            Object.DestroyImmediate(SaveManager.Instance.gameObject);

            SaveManager.Instance.AddEncryptedKey("Gems");
            Assert.Equal(12, SaveManager.Instance.Load("Gems", 0));
        }

        [Fact]
        public void ADuplicateSaveManagerLeavesTheFirstInPlace()
        {
            StartRun(HostRun.NewDataDir());
            SaveManager first = SaveManager.Instance;

            // A second SaveManager component is added. After one frame the first must still be the
            // instance and must not have been destroyed.
            new GameObject("Another").AddComponent<SaveManager>();
            Engine.Step();

            Assert.False(SaveManager.IsInstanceNull);
            Assert.Same(first, SaveManager.Instance);
        }
    }
}

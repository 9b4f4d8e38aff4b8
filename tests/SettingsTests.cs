using System.IO;
using System.Reflection;
using Xunit;

namespace LimeLight.Tests
{
    public class SettingsTests
    {
        private const string Key = "tshow.SettingsTests";

        /// <summary>What the next start does with the settings file (AppController.Initialize calls it).</summary>
        private static void LoadSettingsFile()
        {
            typeof(AppController).GetMethod("LoadSettingsFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void TheSettingsFileWrittenAtSaveIsReadBackAtTheNextStart()
        {
            string show = TestProgram.NewShow(AccessLevel2.Dmx);
            SettingsStore.StoreSetting(Key, 42, StoreScope.File, AccessLevel.User);
            AppController.SaveProject(show);

            SettingsStore.StoreSetting(Key, 7, StoreScope.File, AccessLevel.User);
            LoadSettingsFile();
            Assert.Equal(42, SettingsStore.GetInt(Key, 0, StoreScope.File));
        }

        [Fact]
        public void ADamagedOrForeignSettingsFileLeavesTheSettingsAsTheyAre()
        {
            string show = TestProgram.NewShow(AccessLevel2.Dmx);
            string config = AppController.Paths.GetConfigFilePath();
            try
            {
                SettingsStore.StoreSetting(Key, 7, StoreScope.File, AccessLevel.User);
                File.WriteAllText(config, "<?xml version=\"1.0\"?><Config name=\"" + Key + "\" value=\"1\"/>");
                LoadSettingsFile();
                Assert.Equal(7, SettingsStore.GetInt(Key, 0, StoreScope.File));

                File.WriteAllText(config, "<?xml version=\"1.0\"?><");
                LoadSettingsFile();
                Assert.Equal(7, SettingsStore.GetInt(Key, 0, StoreScope.File));
            }
            finally
            {
                AppController.SaveProject(show);
            }
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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

        private static IEnumerable<OwnerDrawComboBox> Boxes(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is OwnerDrawComboBox)
                    yield return (OwnerDrawComboBox)c;
                foreach (OwnerDrawComboBox inner in Boxes(c))
                    yield return inner;
            }
        }

        [Fact]
        public void ATrueFalsePreferencePickedInItsBoxIsTheOneStored()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            string autoPage = StringDecoder.DecryptString(-580127971);
            using (PreferencesForm form = new PreferencesForm())
            {
                form.Show();
                Application.DoEvents();
                bool before = SettingsStore.GetBool(autoPage, true, StoreScope.Show);
                OwnerDrawComboBox box = Boxes(form).First(b => b.Tag is NamedTarget && ((NamedTarget)b.Tag).Name == autoPage);
                box.SelectedIndex = box.FindStringExact((!before).ToString());
                Assert.Equal(!before, SettingsStore.GetBool(autoPage, true, StoreScope.Show));
            }
        }
    }
}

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

        private static IEnumerable<T> Boxes<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in Boxes<T>(c))
                    yield return inner;
            }
        }

        /// <summary>The editor a Preferences page shows for the setting of this hidden name.</summary>
        private static T Editor<T>(Control form, int id) where T : Control
        {
            string name = StringDecoder.DecryptString(id);
            return Boxes<T>(form).First(c => c.Tag is NamedTarget ? ((NamedTarget)c.Tag).Name == name : c.Tag is TypeBinding && ((TypeBinding)c.Tag).BindingName == name);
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
                OwnerDrawComboBox box = Editor<OwnerDrawComboBox>(form, -580127971);
                box.SelectedIndex = box.FindStringExact((!before).ToString());
                Assert.Equal(!before, SettingsStore.GetBool(autoPage, true, StoreScope.Show));
            }
        }

        [Fact]
        public void ASettingChangedOnEachPreferencesPageReachesItsReader()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            LimeLight.LLDataStructure.Fixture dimmer = ShowTests.Patch(ShowTests.LibraryDimmer(), 0, 0);
            // What Show › Fixtures does: the plan draws the dimmer with a renderer of its own.
            Form plan = FormManager.ShowForm(LimeLight.GUI.__FormTypes.Fixtures, TestProgram.MainWindow());
            FixtureDisplayRenderer renderer = TestProgram.Field<FixtureDisplayRenderer>(dimmer.disp, "_winRef");
            bool images = !TestProgram.Field<bool>(renderer, "useImageRendering");
            AddressingDialog.AddressingMode mode;
            decimal cueTime;
            using (PreferencesForm form = new PreferencesForm())
            {
                form.Show();
                OwnerDrawComboBox engine = Editor<OwnerDrawComboBox>(form, -580189510);
                engine.SelectedIndex = engine.FindStringExact(images.ToString());
                OwnerDrawComboBox output = Editor<OwnerDrawComboBox>(form, -580172364);
                mode = output.Text == AddressingDialog.AddressingMode.FirstFixt.ToString() ? AddressingDialog.AddressingMode.EveryFixt : AddressingDialog.AddressingMode.FirstFixt;
                output.SelectedIndex = output.FindStringExact(mode.ToString());
                NumericUpDown general = Editor<NumericUpDown>(form, -580152628);
                general.Value = cueTime = general.Value == 90 ? 60 : 90;
            }
            plan.Close();
            Assert.Equal(images, TestProgram.Field<bool>(renderer, "useImageRendering"));
            using (AddressingDialog dialog = new AddressingDialog(ShowTests.LibraryDimmer()))
                Assert.True(TestProgram.Field<RadioButton>(dialog, mode == AddressingDialog.AddressingMode.FirstFixt ? "firstFixtureRadio" : "everyFixtureRadio").Checked);
            // What the manual chase item opens: a new list takes its cue time from the settings.
            using (CueListPlayerForm chase = new CueListPlayerForm())
                Assert.Equal((float)cueTime, TestProgram.Field<float>(chase, "tempTPM"));
        }

        [Fact]
        public void ASubmasterSliderBuiltAfterTheSubPageDisplayIsStoredShowsThatDisplay()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            string name = StringDecoder.DecryptString(-580155557);
            SettingsStore.StoreSetting(name, SubPageLevelSlider.enmSubDispMode.DmxValue, StoreScope.User, AccessLevel.User);
            try
            {
                using (SubPageLevelSlider slider = new SubPageLevelSlider())
                    Assert.Equal(SubPageLevelSlider.enmSubDispMode.DmxValue, TestProgram.Field<SubPageLevelSlider.enmSubDispMode>(slider, "displayMode"));
            }
            finally
            {
                SettingsStore.StoreSetting(name, SubPageLevelSlider.enmSubDispMode.Percent, StoreScope.User, AccessLevel.User);
            }
        }
    }
}

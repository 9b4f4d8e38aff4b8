using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace LimeLight.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartOpensANewShowAndBuildsTheMainWindowOverIt()
        {
            string file = TestProgram.NewShow(AccessLevel2.Dmx);
            Assert.True(File.Exists(file));
            Assert.Equal(AccessLevel2.Dmx, AppController.ActiveProject().GetFileFormat());
            // The main window stays for the other tests, as it stays for the program's whole run.
            MainForm4 main = new MainForm4();
            main.Show();
            Application.DoEvents();
            Assert.True(main.Visible);
            Assert.Same(main, FormManager.GetMainWindow());
        }

        [Fact]
        public void TheStartupDialogsMenuChecksTheStoredNewShowChoiceAndStoresThePickedOne()
        {
            TestProgram.Start();
            string key = StringDecoder.DecryptString(-580140198);
            SettingsStore.StoreSetting(key, NewShowMode.Theatre, StoreScope.CurrentUser, AccessLevel.User);
            using (StartupDialog dialog = new StartupDialog())
            {
                dialog.Show();
                Assert.True(TestProgram.Field<ToolStripMenuItem>(dialog, "showEventToolStripMenuItem").Checked);
                foreach (var pick in new[] { Tuple.Create("showBuskToolStripMenuItem", NewShowMode.Busk), Tuple.Create("showAlwaysToolStripMenuItem", NewShowMode.Ask) })
                {
                    TestProgram.Field<ToolStripMenuItem>(dialog, pick.Item1).PerformClick();
                    Assert.Equal(pick.Item2, (NewShowMode)SettingsStore.GetEnum(key, typeof(NewShowMode), NewShowMode.Full, StoreScope.CurrentUser));
                }
            }
        }
    }
}

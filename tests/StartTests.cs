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
    }
}

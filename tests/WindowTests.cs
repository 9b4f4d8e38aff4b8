using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LimeLight.LLDataStructure;
using Xunit;

namespace LimeLight.Tests
{
    public class WindowTests
    {
        [Fact]
        public void AWindowOnTheCustomFrameOpensResizesAndRepaints()
        {
            TestProgram.Start();
            Exception thrown = null;
            ThreadExceptionEventHandler onError = (sender, e) => thrown = e.Exception;
            Application.ThreadException += onError;
            try
            {
                using (DelayDialog window = new DelayDialog())
                {
                    window.Show();
                    Application.DoEvents();
                    window.Size = new Size(500, 350);
                    Application.DoEvents();
                    // The frame is the window's own: the content is the window less its borders.
                    Assert.Equal(new Size(496, 326), window.GetClientSize());
                    window.Refresh();
                    Application.DoEvents();
                    using (Bitmap picture = new Bitmap(window.Width, window.Height))
                    {
                        window.DrawToBitmap(picture, new Rectangle(Point.Empty, window.Size));
                        Assert.Equal(window.BackColor.ToArgb(), picture.GetPixel(window.Width / 2, window.Height - 4).ToArgb());
                    }
                }
            }
            finally
            {
                Application.ThreadException -= onError;
            }
            Assert.Null(thrown);
        }

        private static int Message(Form window, int msg, int wParam, int x, int y)
        {
            // Frame coordinates: the client area starts below the title bar and right of the border.
            Point screen = window.PointToScreen(new Point(x - 2, y - 22));
            Message m = System.Windows.Forms.Message.Create(window.Handle, msg, (IntPtr)wParam, (IntPtr)((screen.Y << 16) | (screen.X & 0xFFFF)));
            object[] args = { m };
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(window, args);
            return (int)((Message)args[0]).Result;
        }

        [Fact]
        public void TheFrameTellsItsButtonsEdgesAndCaptionApartAndItsCloseButtonCloses()
        {
            TestProgram.Start();
            using (DelayDialog window = new DelayDialog())
            {
                window.Show();
                window.Size = new Size(300, 200);
                Application.DoEvents();
                const int WM_NCHITTEST = 0x84, WM_NCLBUTTONUP = 0xA2;
                Assert.Equal(20, Message(window, WM_NCHITTEST, 0, 290, 10));  // close
                Assert.Equal(2, Message(window, WM_NCHITTEST, 0, 100, 10));   // caption
                Assert.Equal(1, Message(window, WM_NCHITTEST, 0, 150, 100));  // client
                Assert.Equal(17, Message(window, WM_NCHITTEST, 0, 299, 199)); // bottom right corner
                Assert.Equal(10, Message(window, WM_NCHITTEST, 0, 0, 100));   // left edge
                window.SetBorderStyle(FormBorderStyle.FixedDialog);
                Assert.Equal(0, Message(window, WM_NCHITTEST, 0, 0, 100));
                Message(window, WM_NCLBUTTONUP, 20, 290, 10);
                Application.DoEvents();
                Assert.False(window.Visible);
            }
        }

        private static string[] Shown(DataGridView grid, int column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => (string)r.Cells[StringDecoder.DecryptString(column)].Value).ToArray();
        }

        [Fact]
        public void TheCueEditorIsBuiltOverACueAndShowsItsLevels()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Front", string.Empty, true);
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Back", string.Empty, true);
            Cue cue = show.CreateCue(show.GetNextCueNumber());
            cue.AddItem(show.FindStaticStateByName("Front"));
            cue.AddItem(show.FindStaticStateByName("Back"), 1);
            TestProgram.MainWindow();

            // As the cue library's Edit opens it (StateBrowserForm.OnEdit).
            using (CuePanel editor = new CuePanel())
            {
                editor.LoadCue(cue);
                DataGridView grid = editor.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new[] { "Front", "Back" }, Shown(grid, -580185289));
                Assert.Equal(new[] { StringDecoder.DecryptString(-580185371), StringDecoder.DecryptString(-580185289) },
                    grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray());
            }
        }

        private static void Draw(Control control)
        {
            using (Bitmap picture = new Bitmap(control.Width, control.Height))
                control.DrawToBitmap(picture, new Rectangle(Point.Empty, control.Size));
        }

        [Fact]
        public void TheLiveStackOpensOverTheLiveCueAndHidesItsEmptyLayers()
        {
            TestProgram.OpenShow(AccessLevel2.StandAlone);
            // As Show › Live Stack opens it.
            Form stack = FormManager.ShowForm(LimeLight.GUI.__FormTypes.LiveStack, TestProgram.MainWindow());
            DataGridView grid = stack.Controls.OfType<DataGridView>().Single();
            Assert.Same(AppController.Show.GetMasterCue(), ((CuePanel)stack).CurrentCue());
            // The grid shows or hides each row as it draws it. The programmer's two states are
            // shown; the empty preset cue and the default state are not. (The first row, the empty
            // overlay, is the grid's current row, which Mono's grid does not hide.)
            Draw(grid);
            string[] shown = Shown(grid, -580185289);
            Assert.Contains(StringDecoder.DecryptString(-580144188), shown);
            Assert.Contains(StringDecoder.DecryptString(-580144209), shown);
            Assert.DoesNotContain(StringDecoder.DecryptString(-580248627), shown);
            Assert.DoesNotContain(StringDecoder.DecryptString(-580250564), shown);

            // Drawn again with nothing changed, the grid asks for no further drawing.
            bool invalidated = false;
            grid.Invalidated += (sender, e) => invalidated = true;
            Draw(grid);
            Assert.False(invalidated);
        }

        [Fact]
        public void HotKeyNamesListTheModifiersThenTheKey()
        {
            Assert.Equal("Ctrl + Alt + Shift + 7", KeyNames.GetKeyName(Keys.D7 | Keys.Control | Keys.Alt | Keys.Shift));
            Assert.Equal("Num 3", KeyNames.GetKeyName(Keys.NumPad3));
            Assert.Equal("Shift + A", KeyNames.GetKeyName(Keys.A | Keys.Shift));
            Assert.Equal("Page Down", KeyNames.GetKeyName(Keys.PageDown));
            Assert.Equal("Print Screen", KeyNames.GetKeyName(Keys.PrintScreen));
            Assert.Equal("Alt + Num *", KeyNames.GetKeyName(Keys.Multiply | Keys.Alt));
            // Punctuation keys are named by the character the keyboard layout gives them.
            Assert.Equal(";", KeyNames.GetKeyName(Keys.OemSemicolon));
            Assert.Equal("Ctrl + ,", KeyNames.GetKeyName(Keys.Oemcomma | Keys.Control));
            Assert.Equal("/", KeyNames.GetKeyName(Keys.OemQuestion));
        }

        private static HotKeyBinding Bind(Keys key, __HotKeyAction action)
        {
            HotKeyBinding binding = new HotKeyBinding(key, false) { Action = action };
            AppController.ActiveProject().AddHotkey(binding);
            return binding;
        }

        private static void Press(Keys key, bool down)
        {
            AppController.Tasks.OnKeyEvent(new KeyBinding { Key = key, Enabled = down });
        }

        private static void WaitFor(ShowData show, float master)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (show.GetMasterLevel() != master && clock.Elapsed < TimeSpan.FromSeconds(5))
                Thread.Sleep(10);
            Assert.Equal(master, show.GetMasterLevel());
        }

        [Fact]
        public void ABoundKeyFiresItsAction()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            show.SetMasterLevel(0.7f);
            show.SetGridLevel(0.2f);
            Bind(Keys.F5, __HotKeyAction.Toggle).ItemType = __ControledItemType.Master;
            // Keys come in through the program's key queue, as the keyboard hook hands them on.
            AppController.QueueWork(new KeyBinding { Key = Keys.F5, Enabled = true });
            WaitFor(show, 0.2f);
            AppController.QueueWork(new KeyBinding { Key = Keys.F5, Enabled = true });
            WaitFor(show, 0.7f);
        }

        [Fact]
        public void HotKeysFollowTheModifiersHeldSuspensionAndHeldFlashes()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            show.SetMasterLevel(0.5f);
            show.SetGridLevel(0.9f);
            Bind(Keys.D1 | Keys.Control, __HotKeyAction.Toggle).ItemType = __ControledItemType.Master;
            try
            {
                Press(Keys.D1, true);
                Press(Keys.D1, false);
                Assert.Equal(0.5f, show.GetMasterLevel());
                Press(Keys.LControlKey, true);
                Press(Keys.D1, true);
                Press(Keys.D1, false);
                Press(Keys.LControlKey, false);
                Assert.Equal(0.9f, show.GetMasterLevel());
                Press(Keys.D1, true);
                Assert.Equal(0.9f, show.GetMasterLevel());
                Press(Keys.RControlKey, true);
                Press(Keys.D1, true);
                Press(Keys.RControlKey, false);
                Assert.Equal(0.5f, show.GetMasterLevel());

                // While suspended no key fires; bindings with a load id are run from MIDI only.
                AppController.Tasks.SetSuspended(true);
                Press(Keys.LControlKey, true);
                Press(Keys.D1, true);
                Press(Keys.LControlKey, false);
                AppController.Tasks.SetSuspended(false);
                HotKeyBinding midiOnly = new HotKeyBinding(Keys.F6, true) { Action = __HotKeyAction.Toggle, ItemType = __ControledItemType.Master };
                show.AddHotkey(midiOnly);
                Press(Keys.F6, true);
                Assert.Equal(0.5f, show.GetMasterLevel());

                // A master flash holds the grid level while its key is down.
                Bind(Keys.F7, __HotKeyAction.Flash).ItemType = __ControledItemType.Master;
                Press(Keys.F7, true);
                Assert.Equal(0.9f, show.GetMasterLevel());
                Press(Keys.F7, false);
                Assert.Equal(0.5f, show.GetMasterLevel());
            }
            finally
            {
                AppController.Tasks.SetSuspended(false);
                Press(Keys.LControlKey, false);
                Press(Keys.RControlKey, false);
            }
        }
    }
}

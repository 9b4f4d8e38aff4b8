using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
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
            WithoutUiThreadException(() =>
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
            });
        }

        /// <summary>Runs a window's job with the program started, and fails on an exception its UI thread reports.</summary>
        private static void WithoutUiThreadException(Action job)
        {
            TestProgram.Start();
            Exception thrown = null;
            ThreadExceptionEventHandler onError = (sender, e) => thrown = e.Exception;
            Application.ThreadException += onError;
            try
            {
                job();
            }
            finally
            {
                Application.ThreadException -= onError;
            }
            Assert.Null(thrown);
        }

        [Fact]
        public void TheLockControlWindowOpensAndPaints()
        {
            WithoutUiThreadException(() =>
            {
                using (LockControlForm window = new LockControlForm())
                {
                    window.Show();
                    window.Refresh();
                    Application.DoEvents();
                    // Its button is shaped by its bevel region, which must leave it an area to show.
                    Assert.NotEmpty(window.Controls[0].Region.GetRegionScans(new System.Drawing.Drawing2D.Matrix()));
                }
            });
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
        public void KeepInBoundsMovesAnOpenWindowBackInAndLeavesTheProgrammersLevelsOnTheOutput()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(2);
            Universe universe = AppController.ActiveProject().GetUniversesById(0)[0];
            AppController.Show.SetActiveLevel(dimmers[0], dimmers[0].GetAttrib(0).GetTitle(), new Span(0.5f));
            AppController.Show.SetActiveLevel(dimmers[1], dimmers[1].GetAttrib(0).GetTitle(), new Span(1f));
            Assert.Equal(255, ShowTests.WaitForLevel(universe, 11, 255));
            MainForm4 main = TestProgram.MainWindow();
            Form stack = FormManager.ShowForm(LimeLight.GUI.__FormTypes.LiveStack, main);
            stack.Location = new Point(-500, -500);
            Func<int> built = () => FormManager.standardForms.Cast<FormHost>().Count(host => host.GetExistingForm() != null);
            int before = built();
            TestProgram.Field<ToolStripMenuItem>(main, "mnuKeepInBounds").PerformClick();
            Assert.Equal(new Point(main.Left + 60, main.Top + 60), stack.Location);
            Assert.Equal(before, built());
            Assert.Equal(2, AppController.Show.ActiveState.LevelCount);
            Thread.Sleep(300);
            Assert.InRange(universe.GetLevel(10), 127, 128);
            Assert.Equal(255, universe.GetLevel(11));
            stack.Close();
        }

        [Fact]
        public void TheWorkspacesAttributeViewShowsTheLevelsTheOutputWrites()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(2);
            AppController.Show.SetActiveLevel(dimmers[0], dimmers[0].GetAttrib(0).GetTitle(), new Span(0.5f));
            AppController.Show.SetActiveLevel(dimmers[1], dimmers[1].GetAttrib(0).GetTitle(), new Span(1f));
            Assert.Equal(255, ShowTests.WaitForLevel(AppController.ActiveProject().GetUniversesById(0)[0], 11, 255));
            using (Form window = new Form())
            {
                FixtureAttributeView view = new FixtureAttributeView();
                window.Controls.Add(view);
                window.Show();
                TreeNodeCollection fixtures = ((TreeView)view.Controls[0]).Nodes;
                float[] shown = fixtures.Cast<TreeNode>().Select(n => float.Parse(n.Nodes[0].Text.Split(':').Last())).ToArray();
                Assert.InRange(shown[0], 0.49f, 0.5f);
                Assert.Equal(1f, shown[1]);
            }
        }

        [Fact]
        public void AGeneratorMadeInTheTimingWindowTicksAtItsBpmReadsTapsAndIsLetGoOnClose()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            // The Timing window opens over the main window, which shows the generators' flashes.
            TestProgram.MainWindow();
            PulseGenListForm window = new PulseGenListForm();
            window.Show();
            TestProgram.Click(ShowTests.ButtonOf(window, "New"));
            Assert.Equal(1, show.GetPulseGenList().Count);
            PulseGen generator = (PulseGen)show.GetPulseGenList()[0];
            PulseGenControl control = window.Controls.OfType<Panel>().Single().Controls.OfType<PulseGenControl>().Single();
            Assert.Same(generator, control.GetPulseGen());

            List<DateTime> ticks = new List<DateTime>();
            EventHandler onTick = (sender, e) => { lock (ticks) ticks.Add(DateTime.Now); };
            generator.Trigger += onTick;
            Pump(() => ticks.Count >= 5, 4000);
            generator.Trigger -= onTick;
            Assert.Equal(120, generator.CurrentBPM);
            Assert.InRange((ticks[4] - ticks[0]).TotalMilliseconds / 4, 480, 530);

            // Four taps half a second apart: three intervals of 500 ms.
            generator.CurrentBPM = 90;
            DateTime first = DateTime.Now;
            for (int i = 0; i < 4; i++)
            {
                Pump(() => DateTime.Now >= first.AddMilliseconds(500 * i), 1000);
                generator.Tap();
            }
            Assert.InRange(generator.CurrentBPM, 115, 125);

            Application.DoEvents();
            window.Close();
            Assert.Null(control.GetPulseGen());
        }

        [Fact]
        public void AGeneratorSetToFollowAnotherOneFollowsThatOneOnly()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            TestProgram.MainWindow();
            using (PulseGenListForm window = new PulseGenListForm())
            {
                window.Show();
                for (int i = 0; i < 3; i++)
                    TestProgram.Click(ShowTests.ButtonOf(window, "New"));
                PulseGen first = (PulseGen)show.GetPulseGenList()[0], second = (PulseGen)show.GetPulseGenList()[1], third = (PulseGen)show.GetPulseGenList()[2];
                second.CurrentBPM = 90;
                PulseGenControl control = window.Controls.OfType<Panel>().Single().Controls.OfType<PulseGenControl>().Single(c => c.GetPulseGen() == first);
                // The first generator's source list: its own BPM, manual taps, then the second generator.
                OwnerDrawComboBox source = TestProgram.Field<OwnerDrawComboBox>(control, "sourceCombo");
                source.SelectedIndex = 2;
                Assert.EndsWith(second.ToString(), (string)source.SelectedItem);
                Assert.Same(second, first.SourceGen);
                Pump(() => Math.Abs(first.CurrentBPM - 90) < 0.5, 3000);
                Assert.InRange(first.CurrentBPM, 89.5, 90.5);

                // Switched to the third generator, back to the second, and to the third again: only the third one drives and lists it, once.
                source.SelectedIndex = 3;
                source.SelectedIndex = 2;
                source.SelectedIndex = 3;
                Func<PulseGen, int> hooks = gen => TestProgram.Field<EventHandler>(gen, "Trigger")?.GetInvocationList().Count(d => d.Target == first) ?? 0;
                Assert.Equal(new object[] { first }, third.Slaves.ToArray());
                Assert.Empty(second.Slaves);
                Assert.Equal(1, hooks(third));
                Assert.Equal(0, hooks(second));
            }
        }

        private static void Pump(Func<bool> until, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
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

        [Fact]
        public void TheIntensityWindowAppliesAChannelModeOnlyWhenItsButtonIsClicked()
        {
            Fixture dimmer = CoreShow.WithDimmers(1)[0];
            AppController.Show.SetActiveLevel(dimmer, dimmer.GetAttrib(0).GetTitle(), new Span(0.5f));
            dimmer.SelectMost();
            using (NumberedPanel window = new NumberedPanel())
            {
                window.Show();
                ChannelPanelControl panel = (ChannelPanelControl)window.Controls[0];
                int applied = 0;
                panel.AddSelectionChanged((sender, e) => applied++);
                // The refresh worker's pass shows the selected fixture's channel mode on the window.
                window.Configure(false, false);
                Application.DoEvents();
                Assert.NotEqual(FixtureAttribApplier.BindingTarget.Off, panel.GetSelection());
                Assert.Equal(0, applied);
                TestProgram.Click(panel.Controls["ledPanel"]);
                Assert.Equal(1, applied);
            }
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

        private static void KeyInWindow(Control window, Keys key, bool down)
        {
            const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101;
            Message m = System.Windows.Forms.Message.Create(window.Handle, down ? WM_KEYDOWN : WM_KEYUP, (IntPtr)key, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(window, new object[] { m });
        }

        [Fact]
        public void AKeyPressedInTheMainWindowRunsItsBinding()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            show.SetMasterLevel(0.7f);
            show.SetGridLevel(0.2f);
            Bind(Keys.F5, __HotKeyAction.Toggle).ItemType = __ControledItemType.Master;
            Bind(Keys.F6 | Keys.Shift, __HotKeyAction.Toggle).ItemType = __ControledItemType.Master;
            MainForm4 main = new MainForm4();
            main.Show();
            Application.DoEvents();
            try
            {
                foreach (float master in new[] { 0.2f, 0.7f })
                {
                    KeyInWindow(main, Keys.F5, true);
                    KeyInWindow(main, Keys.F5, false);
                    WaitFor(show, master);
                }
                // The window names the modifier ShiftKey; held, it counts with the next key.
                KeyInWindow(main, Keys.ShiftKey, true);
                Thread.Sleep(200);
                foreach (float master in new[] { 0.2f, 0.7f })
                {
                    KeyInWindow(main, Keys.F6, true);
                    WaitFor(show, master);
                }
            }
            finally
            {
                Thread.Sleep(200);
                Press(Keys.LShiftKey, false);
            }
        }

        [Fact]
        public void AKeyBoundToARecordedStateInTheBindingEditorTogglesItsLevels()
        {
            Fixture dimmer = CoreShow.WithDimmers(1)[0];
            ShowData show = AppController.ActiveProject();
            Universe universe = show.GetFirstUniverse(0);
            AppController.Show.SetActiveLevel(dimmer, dimmer.GetAttrib(0).GetTitle(), new Span(0.5f));
            Assert.Equal(127, ShowTests.WaitForLevel(universe, 10, 127));
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Look", string.Empty, true);
            AppController.Show.SetActiveLevel(dimmer, dimmer.GetAttrib(0).GetTitle(), new Span(0f));
            Assert.Equal(0, ShowTests.WaitForLevel(universe, 10, 0));
            AppController.Show.ClearScene(true);

            // Toggle, then the State type (the first) and the look from the editor's own lists.
            HotKeyEditorForm editor = new HotKeyEditorForm();
            editor.Show();
            editor.actionComboBox.SelectItemByValue(__HotKeyAction.Toggle);
            Assert.Equal(__ControledItemType.StaticState, editor.GetSelectedItemType());
            editor.targetComboBox.SelectItemByReference(show.FindStaticStateByName("Look"));
            Assert.Same(show.FindStaticStateByName("Look"), editor.GetSelectedTarget());
            editor.OnKeyDown(editor, new KeyEventArgs(Keys.F9));
            TestProgram.Click(editor.okButton);

            foreach (byte level in new byte[] { 127, 0 })
            {
                Press(Keys.F9, true);
                Press(Keys.F9, false);
                Assert.Equal(level, ShowTests.WaitForLevel(universe, 10, level));
            }

            // A cue list holding the look toggles on again after it was toggled off.
            CueList list = show.CreateCueList(show.GetNextCueListNumber());
            list.AddItem(show.FindStaticStateByName("Look"));
            HotKeyBinding toggle = Bind(Keys.F10, __HotKeyAction.Toggle);
            toggle.ItemType = __ControledItemType.CueList;
            toggle.parameters = new object[] { list };
            foreach (byte level in new byte[] { 127, 0, 127 })
            {
                Press(Keys.F10, true);
                Press(Keys.F10, false);
                Assert.Equal(level, ShowTests.WaitForLevel(universe, 10, level));
            }

            // A bring-to-front key keeps the window it names, as an open-window key does.
            HotKeyEditorForm windows = new HotKeyEditorForm();
            windows.Show();
            windows.actionComboBox.SelectItemByValue(__HotKeyAction.BringToFrontWindow);
            windows.targetComboBox.SelectedItem = windows.targetComboBox.Items.Cast<ListItem>().First(i => !i.IsChecked);
            windows.OnKeyDown(windows, new KeyEventArgs(Keys.F11));
            TestProgram.Click(windows.okButton);
            Assert.IsType<LimeLight.GUI.__FormTypes>(show.FindHotkey(Keys.F11).GetFirstParameter());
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

        [Fact]
        public void ATimedMasterFlashHoldsTheGridLevelThenReleasesIt()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            show.SetMasterLevel(0.5f);
            show.SetGridLevel(0.9f);
            // The binding editor stores a timed flash's hold time, in seconds, as the second parameter.
            HotKeyBinding timed = Bind(Keys.F8, __HotKeyAction.TimedFlash);
            timed.ItemType = __ControledItemType.Master;
            timed.parameters = new object[] { null, 0.3d };
            Press(Keys.F8, true);
            Press(Keys.F8, false);
            Assert.Equal(0.9f, show.GetMasterLevel());
            WaitFor(show, 0.5f);
            Assert.Equal(HotKeyBinding.BindingTarget.Off, timed.target);
        }

        [Fact]
        public void DialogsAnswerOkForTheirOkButtonAndCancelForTheirCancelButton()
        {
            TestProgram.Start();
            foreach (bool ok in new[] { true, false })
            {
                // The channel name dialog of the fixture editor (AttributesPanel).
                string name = "Pan", code = "P";
                using (TestProgram.InDialog(d => TestProgram.Click(TestProgram.Field<ImageToggleButton>(TestProgram.Field<PickerControl>(d, "colorMatching"), ok ? "btnOK" : "btnCancel"))))
                    Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, InputDialog.ShowInputDialog(ref name, ref code));
                // The tempo scale dialog of the Timing window (PulseGenControl).
                using (ScaleDialog scale = new ScaleDialog())
                using (TestProgram.InDialog(d => TestProgram.Click(TestProgram.Field<ImageToggleButton>(d, ok ? "okButton" : "cancelButton"))))
                    Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, scale.ShowDialog());
            }
        }

        [Fact]
        public void UpAndDownWalkTheSelectedRowsSiblingsInATreeGrid()
        {
            TestProgram.Start();
            using (CurveEditorPanel panel = new CurveEditorPanel())
            {
                // The panel's list: a first row with two child rows, then top-level rows.
                ColumnTreeView tree = TestProgram.Field<ColumnTreeView>(panel, "setsTree");
                TreeGridRow first = tree.Items.GetItem(0);
                TreeGridRow[] children = first.GetChildren().Cast<TreeGridRow>().ToArray();
                children[0].SetSelected(true, tree, Point.Empty);
                MethodInfo key = typeof(ColumnTreeView).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (int next in new[] { 1, 0 })
                {
                    key.Invoke(tree, new object[] { Keys.Down });
                    Assert.Same(children[next], tree.GetSelectedItem());
                }
                key.Invoke(tree, new object[] { Keys.Up });
                Assert.Same(children[1], tree.GetSelectedItem());
                Assert.False(tree.Items.GetItem(1).IsSelected());
            }
        }

        [Fact]
        public void RowsDroppedOnATreeGridLandAtItsMarker()
        {
            TestProgram.Start();
            using (CurveEditorPanel panel = new CurveEditorPanel())
            {
                ColumnTreeView tree = TestProgram.Field<ColumnTreeView>(panel, "setsTree");
                TreeGridRow[] rows = tree.Items.Cast<TreeGridRow>().ToArray();
                // Where the marker stands after a drag over the list (OnDragOver), then the drop.
                Action<System.Collections.ArrayList, int, object> drop = (target, index, data) =>
                {
                    typeof(ColumnTreeView).GetField("dropTarget", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tree, target);
                    typeof(ColumnTreeView).GetField("dropIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tree, index);
                    typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(tree, new object[] { new DragEventArgs(new DataObject(data), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
                };
                // The second and third rows dragged down to just before the fifth.
                GUIComponents.DragObject drag = new GUIComponents.DragObject(tree);
                drag.ListItems.Add(rows[1]);
                drag.ListItems.Add(rows[2]);
                drop(tree.Items, 4, drag);
                Assert.Equal(new[] { rows[0], rows[3], rows[1], rows[2], rows[4] }, tree.Items.Cast<TreeGridRow>().Take(5));
                // A text dropped from outside inside the first row.
                drop(rows[0].GetChildren(), 0, "dropped");
                Assert.Equal("dropped", ((TreeGridRow)rows[0].GetChildren()[0]).GetDataItem());
                Assert.Equal(rows.Length, tree.Items.Count);
            }
        }

        [Fact]
        public void TheColourWheelsBrightnessBarMovesItsValueSlider()
        {
            TestProgram.Start();
            using (ColorWheelPicker wheel = new ColorWheelPicker())
            {
                wheel.SetMode(ColorWheelPicker.PickerMode.Hsv);
                // The bar pressed at its top: full brightness.
                ColorSlider brightness = TestProgram.Field<ColorSlider>(wheel, "colorPicker");
                Mouse(brightness, "OnMouseDown", 5, 2);
                Assert.Equal(1f, TestProgram.Field<ValueSlider>(wheel, "thirdSlider").GetValue(), 2);
                // Each mode button's caption names the values its sliders then show.
                foreach (string name in new[] { "rgbButton", "cmyButton", "hsvButton" })
                {
                    ImageToggleButton button = TestProgram.Field<ImageToggleButton>(wheel, name);
                    TestProgram.Click(button);
                    Assert.Equal(button.Text, string.Concat(new[] { "firstSlider", "secondSlider", "thirdSlider" }.Select(slider => TestProgram.Field<ValueSlider>(wheel, slider).Text[0])));
                }
            }
        }

        [Fact]
        public void ADipPanelPaintsBeforeItHasAFixture()
        {
            // As the fixture editor's designer makes it (FixtureEditorForm.InitializeComponent).
            WithoutUiThreadException(() =>
            {
                using (LimeLight.GUI.LLDipPanel panel = new LimeLight.GUI.LLDipPanel())
                using (Bitmap picture = new Bitmap(217, 16))
                {
                    panel.Size = picture.Size;
                    panel.DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size));
                }
            });
        }

        [Fact]
        public void AScrollBarKeepsItsValueInItsRangeAndOnlyAThumbOrTrackPressDragsTheThumb()
        {
            TestProgram.OpenShow(AccessLevel2.Dmx);
            TestProgram.MainWindow();
            using (ThumbScrollBar bar = new ThumbScrollBar())
            {
                bar.SetValue(200);
                bar.SetMaximum(100);
                Assert.Equal(100, bar.GetValue());
                bar.SetMaximum(255);
                bar.SetMinimum(150);
                Assert.Equal(150, bar.GetValue());
                bar.SetMinimum(0);
                // The back arrow pressed, then the mouse moved a pixel with the button held.
                bar.SimulateMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(149, bar.GetValue());
                bar.SimulateMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 6, 5, 0));
                Assert.Equal(149, bar.GetValue());
            }
        }

        [Fact]
        public void AHeaderEdgeGrabsTheShownColumnBeforeItPastHiddenOnes()
        {
            TestProgram.Start();
            using (ColumnTreeView tree = new ColumnTreeView())
            {
                tree.Size = new Size(400, 200);
                LabelItem first = new LabelItem("First", 80), second = new LabelItem("Second", 80);
                LabelItem[] columns = { new LabelItem("Hidden", 50), first, second, new LabelItem("Hidden too", 50) };
                columns[0].IsHidden = columns[3].IsHidden = true;
                foreach (LabelItem column in columns)
                    tree.Columns.Add(column);
                tree.RebuildColumns();
                int y = tree.GetContentPadding().Top + 2;
                MethodInfo move = typeof(ColumnTreeView).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
                // The left edge of the second column, then the left edge of the filler after it.
                foreach (int x in new[] { second.Display.Left + 1, second.Display.Right + 1 })
                {
                    move.Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.None, 0, x, y, 0) });
                    Assert.Same(x < second.Display.Right ? first : second, TestProgram.Field<LabelItem>(tree, "hoverColumn"));
                }
            }
        }

        [Fact]
        public void TheLevelEditorsResetGivesTheEditedFixtureTheDefaultsAndLeavesTheOthers()
        {
            TestProgram.OpenShow(AccessLevel2.StandAlone);
            Fixture[] dimmers = PatchDimmers(2);
            string attribute = dimmers[0].GetAttrib(0).GetTitle();
            StaticState state = new StaticState(AppController.ActiveProject().GetNextStaticStateNumber(), "Look");
            foreach (Fixture dimmer in dimmers)
            {
                FixtureSetting level = new FixtureSetting(dimmer, attribute, new Span(1f), 1f);
                level.endLevel = 0.5f;
                state.AddLevel(level);
            }
            TestProgram.MainWindow();
            using (LevelManagerForm levels = new LevelManagerForm(state))
            {
                levels.Show();
                Application.DoEvents();
                // The first row's edit box (LevelManagerForm.On_Double_Click_To_Edit).
                SwitchBarControl row = TestProgram.Field<ContainerForm>(levels, "listView1").Items.Cast<SwitchBarControl>().First();
                FixtureSetting edited = ((NameWrapper)row.GetDataItem()).GetItem();
                row.RaiseLeftBoxClicked(new StateEventArgs2(edited));
                RatioEditForm editor = Application.OpenForms.OfType<RatioEditForm>().Single();
                TestProgram.Click(TestProgram.Field<ImageToggleButton>(editor, "btn_Reset"));
                FixtureSetting other = state.GetAllLevels(true).Single(level => level != edited);
                Assert.Equal(new[] { 0f, 1f, 0f, 1f, 1f, 0f }, new[] { edited.startLevel, edited.endLevel, edited.GetHoldTime(), edited.speed, edited.level, edited.delay });
                Assert.Equal(0.5f, other.endLevel);
            }
        }

        [Fact]
        public void AClosedOutputViewNoLongerFollowsItsRefreshRate()
        {
            TestProgram.OpenShow(AccessLevel2.Dmx);
            Form output = FormManager.ShowForm(LimeLight.GUI.__FormTypes.OutputView, TestProgram.MainWindow());
            output.Close();
            string rate = StringDecoder.DecryptString(-580156412);
            try
            {
                SettingsStore.StoreSetting(rate, 5, StoreScope.User, AccessLevel.User);
                Assert.False(TestProgram.Field<System.Windows.Forms.Timer>(output, "_timerRefresh").Enabled);
            }
            finally
            {
                SettingsStore.StoreSetting(rate, 3, StoreScope.User, AccessLevel.User);
            }
        }

        /// <summary>Hands a control a mouse event as Windows Forms does (OnMouseDown, OnMouseMove, OnMouseUp).</summary>
        private static void Mouse(Control control, string handler, int x, int y)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        internal static Fixture[] PatchDimmers(int count)
        {
            FixtureDefinition dimmer = ShowTests.LibraryDimmer();
            return Enumerable.Range(0, count).Select(i => ShowTests.Patch(dimmer, 0, i)).ToArray();
        }

        [Fact]
        public void ThePlanOpensOverAShowWithFixturesAndItsSelectionIsTheProgrammers()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            Fixture[] fixtures = PatchDimmers(3);
            // What Show › Fixtures does.
            FixturePageForm plan = (FixturePageForm)FormManager.ShowForm(LimeLight.GUI.__FormTypes.Fixtures, TestProgram.MainWindow());
            try
            {
                Application.DoEvents();
                FixtureDisplayState canvas = plan.GetPageView();
                Rectangle icon = fixtures[1].disp.Area;
                Mouse(canvas, "OnMouseDown", icon.X + 10, icon.Y + 10);
                Mouse(canvas, "OnMouseUp", icon.X + 10, icon.Y + 10);
                Assert.Equal(1, show.RootGroup.fixtureCount);
                Assert.Same(fixtures[1], show.RootGroup.mostSelFixture);

                // A band from above the first icon to below the last selects all three.
                Rectangle last = fixtures[2].disp.Area;
                Mouse(canvas, "OnMouseDown", 1, 1);
                Mouse(canvas, "OnMouseMove", last.Right + 5, last.Bottom + 5);
                Mouse(canvas, "OnMouseUp", last.Right + 5, last.Bottom + 5);
                Assert.True(fixtures.All(f => f.Selected));

                Mouse(canvas, "OnMouseDown", last.Right + 50, last.Bottom + 50);
                Mouse(canvas, "OnMouseUp", last.Right + 50, last.Bottom + 50);
                Assert.Equal(0, show.RootGroup.fixtureCount);
            }
            finally
            {
                plan.Close();
            }
        }

        [Fact]
        public void AStripHeaderPressSelectsItsFixture()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            Fixture[] fixtures = PatchDimmers(2);
            using (FixtureStripForm strip = new FixtureStripForm())
            {
                foreach (FaderControl cell in TestProgram.Field<ArrayList>(strip, "cells").GetRange(0, 2))
                {
                    Mouse(cell.Header, "OnMouseDown", 5, 5);
                    Mouse(cell.Header, "OnMouseUp", 5, 5);
                }
                // A strip past the patched fixtures has none to select.
                Mouse(((FaderControl)TestProgram.Field<ArrayList>(strip, "cells")[2]).Header, "OnMouseDown", 5, 5);
            }
            Assert.True(fixtures.All(f => f.Selected));
        }

        [Fact]
        public void ASubmasterMovedOffItsCueListToAnEmptyPageIgnoresItsGoButton()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            Fixture2 dropped = show.CreateCueList(show.GetNextCueListNumber());
            using (PulseSequenceForm subs = new PulseSequenceForm())
            {
                SubPageLevelSlider strip = TestProgram.Field<SubPageLevelSlider[]>(subs, "neuroButtons")[0];
                // As a cue list dropped on the first submaster binds it (SubPageLevelSlider.OnDragDrop).
                ItemBinder.AssignDropped(strip, ref dropped);
                Assert.IsType<CueTracker>(strip.GetSource().GetSource());
                subs.OnPageChanged(2);
                Assert.Null(strip.GetSource());
                TestProgram.Click(strip.DownButton);
            }
        }

        [Fact]
        public void FixturesThePlanHasNotShownCanBeSelectedTogether()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            Fixture[] fixtures = PatchDimmers(2);
            Assert.Null(fixtures[0].disp);
            fixtures[0].Select();
            fixtures[1].Select();
            // What the selection's change runs half a second later on a pool thread (ShowData.OnGroupRefreshTick).
            show.RootGroup.UpdatePosFromScreen();
            Assert.Equal(2, show.RootGroup.fixtureCount);
        }

        [Fact]
        public void AGroupRowsClickSelectsTheGroupAndItsEditOpensTheGroupEditor()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            Fixture[] fixtures = PatchDimmers(3);
            fixtureGroup group = new fixtureGroup(show.GetNextFixtureGroupNumber(), "Front");
            foreach (Fixture f in new[] { fixtures[0], fixtures[2] })
                group.addWithPos(new FixtureItem { Fixture = f });
            show.AddFixtureGroup(group);
            fixtures[1].Select();
            MainForm4 main = TestProgram.MainWindow();
            using (FixtureGroupsForm groups = new FixtureGroupsForm())
            {
                FixtureGroupEditor row = (FixtureGroupEditor)TestProgram.Field<Control>(groups, "groupPanel").Controls[0];
                Mouse(row, "OnMouseDown", 10, 10);
                Assert.True(fixtures[0].Selected && fixtures[2].Selected);
                Assert.False(fixtures[1].Selected);

                TestProgram.Click(TestProgram.Field<Control>(row, "editButton"));
                FixtureEditorForm3 editor = Application.OpenForms.OfType<FixtureEditorForm3>().Single();
                Assert.Same(main, editor.MdiParent);
                editor.Close();
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LimeLight.LLDataStructure;
using Xunit;

namespace LimeLight.Tests
{
    public class ShowTests
    {
        /// <summary>The one-channel dimmer of the shipped fixture library, as the fixture manager lists it.</summary>
        internal static FixtureDefinition LibraryDimmer()
        {
            FileInfo[] files = new DirectoryInfo(AppController.Paths.GetFixturesFolder()).GetFiles(StringDecoder.DecryptString(-580188825));
            Assert.NotEmpty(files);
            return new FixtureDefinition(files[0].FullName, FixtureDefinition.LoadMode.Full);
        }

        /// <summary>Patches one fixture of the definition as the fixture manager does (FixtureManagerForm.CreateNewFixture).</summary>
        internal static Fixture Patch(FixtureDefinition def, int universe, int address)
        {
            ShowData show = AppController.ActiveProject();
            Fixture fixture = new Fixture(def.GetFileName(), universe);
            fixture.BaseAddress = address;
            int id = 0;
            while (show.FindFixtureById(id) != null) id++;
            fixture.FixtureId = id;
            show.AddFixture(fixture);
            return fixture;
        }

        [Fact]
        public void AFixtureWhoseOnlyColourIsOneRedSliderPatchesWithNoColourStack()
        {
            TestProgram.OpenShow(AccessLevel2.StandAlone);
            // The library's dimmer made a colour channel whose range is a red slider, saved where
            // the library's definitions are read from (both the folder and the fixture's path).
            string folder = AppController.Paths.GetFixturesFolder(), name = "red only.xml";
            string dimmer = File.ReadAllText(Path.Combine(folder, LibraryDimmer().GetFileName()));
            string range = StringDecoder.DecryptString(-580159997), slider = StringDecoder.DecryptString(-580170546);
            string red = dimmer.Replace("\"intensity\"", "\"colour\"").Replace(">Intensity<", ">Colour<")
                .Replace("<" + range + ">", "<" + slider + " " + StringDecoder.DecryptString(-580163331) + "=\"" + StringDecoder.DecryptString(-580243362) + "\">")
                .Replace("</" + range + ">", "</" + slider + ">");
            string[] paths = { Path.Combine(folder, name), folder + name };
            foreach (string path in paths)
                File.WriteAllText(path, red);
            try
            {
                Fixture fixture = Patch(new FixtureDefinition(paths[0], FixtureDefinition.LoadMode.Full), 0, 0);
                Assert.Equal(0, fixture.ColAttribCount);
            }
            finally
            {
                foreach (string path in paths)
                    File.Delete(path);
            }
        }

        [Fact]
        public void AShowSavedAndOpenedAgainHasItsFixturesGroupsAndLooks()
        {
            // A show in the mode that keeps cue lists (ShowData.LoadFile drops them in the others).
            string file = TestProgram.NewShow(AccessLevel2.StandAlone);
            ShowData show = AppController.ActiveProject();
            Fixture dimmer = Patch(LibraryDimmer(), 0, 9);
            string attribute = dimmer.GetAttrib(0).GetTitle();

            fixtureGroup group = new fixtureGroup(show.GetNextFixtureGroupNumber(), "Front");
            FixtureItem member = new FixtureItem();
            member.Fixture = dimmer;
            group.addWithPos(member);
            show.AddFixtureGroup(group);

            AppController.Show.SetActiveLevel(dimmer, attribute, new Span(0.5f));
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Look", string.Empty, true);
            Assert.Equal(1, show.GetStaticStateList().Count);
            CueList list = show.CreateCueList(show.GetNextCueListNumber());
            list.SetDisplayName("Act one");
            list.AddItem(show.FindStaticStateByName("Look"));

            // A generator's tap history: three taps give two intervals of about 100 ms.
            PulseGen generator = show.CreatePulseGen(show.GetNextPulseGenNumber());
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(100);
                generator.Tap();
            }
            TimeSpan[] history = TestProgram.Field<TimeSpan[]>(generator, "tapHistory");
            // A second generator that follows the first's triggers.
            PulseGen follower = show.CreatePulseGen(show.GetNextPulseGenNumber());
            follower.SourceGen = generator;
            follower.Source = PulseGen.__SourceEnum.SourceGen;

            AppController.SaveProject(file);
            AppController.OpenProjectFile(file);
            ShowData again = AppController.ActiveProject();
            Assert.NotSame(show, again);

            Assert.Equal(1, again.FixtureCount());
            Fixture f = again.GetFixtureByIndex(0);
            Assert.Equal(dimmer.FixtureFileName, f.FixtureFileName);
            Assert.Equal(9, f.BaseAddress);
            Assert.Equal(0, f.FixtUniverse);
            Assert.Equal(dimmer.FixtureId, f.FixtureId);

            fixtureGroup g = again.FindGroupByName("Front");
            Assert.NotNull(g);
            Assert.Equal(1, g.fixtureCount);
            Assert.Same(f, g.getFixtureAt(0));

            Assert.Equal(1, again.GetStaticStateList().Count);
            StaticState look = (StaticState)again.GetStaticStateList()[0];
            Assert.Equal("Look", look.GetDisplayName());
            // The level's value is written through hidden number formats (Span.SingleToHexString,
            // ids -580160573 and -580160565) that only their true text reads back: the look is
            // compared by what it holds a level for.
            Assert.Equal(1, look.LevelCount);
            FixtureSetting level = look.GetLevel(0);
            Assert.Same(f, level.Fixture);
            Assert.Equal(attribute, level.AttribName);

            CueList listAgain = again.FindCueListByName("Act one");
            Assert.NotNull(listAgain);
            Assert.Equal(1, listAgain.CueListSize);
            Assert.Same(look, listAgain.GetItem(0).GetResolvedSource());

            Assert.Equal(2, again.GetPulseGenList().Count);
            PulseGen generatorAgain = again.GetPulseGenList().Cast<PulseGen>().Single(p => p.Source != PulseGen.__SourceEnum.SourceGen);
            Assert.Equal(history.Select(span => Math.Round(span.TotalMilliseconds)), TestProgram.Field<TimeSpan[]>(generatorAgain, "tapHistory").Select(span => Math.Round(span.TotalMilliseconds)));
            // The follower is joined to the loaded first generator again, and each of its triggers
            // counts as a tap of the follower's.
            PulseGen followerAgain = again.GetPulseGenList().Cast<PulseGen>().Single(p => p.Source == PulseGen.__SourceEnum.SourceGen);
            Assert.Same(generatorAgain, followerAgain.SourceGen);
            int taps = TestProgram.Field<int>(followerAgain, "tapCount");
            Assert.True(CoreShow.WaitFor(() => TestProgram.Field<int>(followerAgain, "tapCount") > taps));
        }

        /// <summary>Waits for the output thread to put a level on a universe slot.</summary>
        internal static byte WaitForLevel(Universe universe, int slot, byte expected)
        {
            for (int i = 0; i < 100 && universe.GetLevel(slot) != expected; i++)
                Thread.Sleep(50);
            return universe.GetLevel(slot);
        }

        [Fact]
        public void APatchedFixturePutsItsLevelOnItsUniverseSlot()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            ShowData show = AppController.ActiveProject();
            FixtureDefinition def = LibraryDimmer();
            Fixture dimmer = Patch(def, 0, 99);
            Universe universe = show.GetFirstUniverse(0);
            Assert.Same(universe, dimmer.PhysicalUniverses[0]);

            AppController.Show.SetActiveLevel(dimmer, dimmer.GetAttrib(0).GetTitle(), new Span(1f));
            Assert.Equal(255, WaitForLevel(universe, 99, 255));
            Assert.Equal(0, universe.GetLevel(98));
            Assert.Equal(0, universe.GetLevel(100));

            // A second universe, as the fixture manager adds one when a patch runs past the first.
            show.SetUniverseCountAndRebuild(2);
            Fixture second = Patch(def, 1, 99);
            Universe universe2 = show.GetFirstUniverse(1);
            AppController.Show.SetActiveLevel(second, second.GetAttrib(0).GetTitle(), new Span(0.2f));
            Assert.Equal(51, WaitForLevel(universe2, 99, 51));
            Assert.Equal(255, show.GetFirstUniverse(0).GetLevel(99));

            // The patch keeps fixture ids unique: a second fixture under a taken id is not added.
            Fixture twin = new Fixture(def.GetFileName(), 0);
            twin.BaseAddress = 200;
            twin.FixtureId = dimmer.FixtureId;
            show.AddFixture(twin);
            Assert.Equal(2, show.FixtureCount());
            Assert.Same(dimmer, show.FindFixtureAtAddress(99, 0));
            Assert.Null(show.FindFixtureAtAddress(200, 0));

            // A fixture patched to a universe the show does not have is given no output.
            Fixture outside = Patch(def, 5, 0);
            Assert.Null(outside.PhysicalUniverses);
        }

        [Fact]
        public void ACueListOfTwoLooksPlaysEachLookOnTheOutput()
        {
            TestProgram.NewShow(AccessLevel2.StandAlone);
            ShowData show = AppController.ActiveProject();
            Fixture dimmer = Patch(LibraryDimmer(), 0, 0);
            string attribute = dimmer.GetAttrib(0).GetTitle();
            Universe universe = show.GetFirstUniverse(0);

            // Each look is recorded from what the output shows; a channel no level drives keeps
            // its last output, so the last one (Low) stays on until the cue list plays.
            AppController.Show.SetActiveLevel(dimmer, attribute, new Span(1f));
            Assert.Equal(255, WaitForLevel(universe, 0, 255));
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Full", string.Empty, true);
            AppController.Show.SetActiveLevel(dimmer, attribute, new Span(0.2f));
            Assert.Equal(51, WaitForLevel(universe, 0, 51));
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Low", string.Empty, true);

            CueList list = show.CreateCueList(show.GetNextCueListNumber());
            list.AddItem(show.FindStaticStateByName("Full"));
            list.AddItem(show.FindStaticStateByName("Low"));
            Assert.Equal(2, list.CueListSize);

            // As the cue list player starts playback (CueListPlayerForm.btnSave_Click).
            CueTracker tracker = new CueTracker(list, list.GetLevel());
            CueBinding playing = AppController.Show.AddCueFromItem(tracker, true);
            try
            {
                tracker.GoToWithFlag(0, true);
                Assert.Equal(255, WaitForLevel(universe, 0, 255));
                tracker.GoNext();
                Assert.Equal(51, WaitForLevel(universe, 0, 51));
            }
            finally
            {
                AppController.Show.RemoveCueEntry(playing);
            }
        }

        [Fact]
        public void SavingAndClosingTheVisualTimingWindowWhileItPlaysTakesItsChaseOffTheLiveCue()
        {
            TestProgram.OpenShow(AccessLevel2.StandAlone);
            Cue live = AppController.Show.GetMasterCue();
            int before = live.StackSize();
            CueListPlayerForm chase = (CueListPlayerForm)FormManager.ShowForm(LimeLight.GUI.__FormTypes.ManualChase, TestProgram.MainWindow());
            Press(chase, "btnSave");
            Assert.Equal(before + 1, live.StackSize());
            // Save and close, with the save dialog cancelled.
            using (TestProgram.InDialog(dialog => dialog.Close()))
                Press(chase, "btnTapTempo");
            Assert.True(chase.IsDisposed);
            Assert.Equal(before, live.StackSize());
        }

        [Fact]
        public void ACueFadeSetInTheCueListEditorsTimingWindowIsTheFadeTheListPlaysAndSaves()
        {
            TestProgram.NewShow(AccessLevel2.StandAlone);
            ShowData show = AppController.ActiveProject();
            FixtureDefinition def = LibraryDimmer();
            Fixture first = Patch(def, 0, 0), second = Patch(def, 0, 1);
            Universe universe = show.GetFirstUniverse(0);
            // Two looks: the first dimmer full, then the second.
            for (int look = 0; look < 2; look++)
            {
                AppController.Show.SetActiveLevel(first, first.GetAttrib(0).GetTitle(), new Span(1 - look));
                AppController.Show.SetActiveLevel(second, second.GetAttrib(0).GetTitle(), new Span(look));
                Assert.Equal(255 * look, WaitForLevel(universe, 1, (byte)(255 * look)));
                AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Look " + look, string.Empty, true);
            }

            // Cues › Cue List Edit (FormHost.CreateForm): an editor of a new list, which the
            // library's Insert fills (StateBrowserForm.OnInsertIntoEditor).
            using (CueListForm editor = new CueListForm())
            {
                editor.Show();
                editor.AddCue(show.FindStaticStateByName("Look 0"));
                editor.AddCue(show.FindStaticStateByName("Look 1"));
                Application.DoEvents();

                // The timing window of the selected (second) cue, which waited for a timecode: a
                // fade in of 1 s at the time of day, confirmed.
                TestProgram.Field<CueList>(editor, "cuelist").GetItem(1).SetOffset(5000L);
                using (TestProgram.InDialog(dialog =>
                {
                    TestProgram.Field<CheckBox>(dialog, "chkAutoFollow").Checked = false;
                    TestProgram.Field<NumericUpDown>(dialog, "upPostWait").Value = 1;
                    TestProgram.Field<RadioButton>(dialog, "radAtTime").Checked = true;
                    TestProgram.Click(TestProgram.Field<Control>(dialog, "btnCancel")); // "Update"
                }))
                    TestProgram.Click(ButtonOf(editor, "Timing"));
                Assert.Equal(1000L, TestProgram.Field<CueList>(editor, "cuelist").GetItem(1).GetSettings().GetDuration());
                Assert.Equal(-1L, TestProgram.Field<CueList>(editor, "cuelist").GetItem(1).GetOffset());

                TestProgram.Click(ButtonOf(editor, "Go"));
                Assert.Equal(255, WaitForLevel(universe, 0, 255));
                Assert.Equal(0, WaitForLevel(universe, 1, 0));
                DateTime go = DateTime.Now;
                TestProgram.Click(ButtonOf(editor, "Go"));
                bool between = false;
                while (universe.GetLevel(1) != 255 && (DateTime.Now - go).TotalMilliseconds < 3000)
                {
                    between |= universe.GetLevel(1) > 50 && universe.GetLevel(1) < 200;
                    Thread.Sleep(10);
                }
                double fade = (DateTime.Now - go).TotalMilliseconds;
                Assert.True(between && fade > 800 && fade < 1500, "faded in " + fade + " ms");

                TestProgram.Click(ButtonOf(editor, "Stop"));
                TestProgram.Click(ButtonOf(editor, "Save"));
            }
            Assert.Equal(1, show.GetCueListCollection().Count);
            CueList saved = (CueList)show.GetCueListCollection()[0];
            Assert.Equal(2, saved.CueListSize);
            Assert.Equal(1000L, saved.GetItem(1).GetSettings().GetDuration());
        }

        [Fact]
        public void AListStoppedInTheCueListEditorIsNotStartedAgainWhenTheShowStopsPlaying()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            using (CueListForm editor = new CueListForm())
            {
                editor.Show();
                for (int i = 0; i < 2; i++)
                    editor.AddCue(show.CreateCue(show.GetNextCueNumber()));
                CueTracker tracker = TestProgram.Field<CueTracker>(editor, "cueTracker");
                // The show plays (MainForm4's play button) while the list runs; the list is stopped,
                // then the show stops.
                TestProgram.Click(ButtonOf(editor, "Go"));
                show.TogglePlay();
                TestProgram.Click(ButtonOf(editor, "Stop"));
                show.TogglePlay();
                Assert.Equal(0, tracker.GetTargetIndex());
                // Started again, the list moves on when the show stops, as before.
                TestProgram.Click(ButtonOf(editor, "Go"));
                show.TogglePlay();
                show.TogglePlay();
                Assert.Equal(1, tracker.GetTargetIndex());
                TestProgram.Click(ButtonOf(editor, "Stop"));
            }
        }

        [Fact]
        public void CuesDroppedFromTheCueLibraryOnTheCueListEditorAreAddedInOrder()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            Cue first = show.CreateCue(show.GetNextCueNumber()), second = show.CreateCue(show.GetNextCueNumber());
            using (CueListForm editor = new CueListForm())
            {
                DataGridView grid = TestProgram.Field<DataGridView>(editor, "cueGrid");
                foreach (Cue cue in new[] { first, second })
                {
                    // The library's drag of a clicked cue (StateBrowserForm.OnTreeClick), dropped on the list.
                    GUIComponents.DragObject drag = new GUIComponents.DragObject(null);
                    drag.Tags.Add(cue);
                    DragEventArgs drop = new DragEventArgs(new DataObject(drag), 0, 0, 0, DragDropEffects.Move, DragDropEffects.None);
                    typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { drop });
                }
                CueList list = TestProgram.Field<CueList>(editor, "cuelist");
                Assert.Equal(2, list.CueListSize);
                Assert.Same(first, list.GetItem(0).GetResolvedSource());
                Assert.Same(second, list.GetItem(1).GetResolvedSource());
            }
        }

        [Fact]
        public void AnItemRenamedInItsLibraryShowsItsNewNameInTheOpenLibraries()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            Cue cue = show.CreateCue(show.GetNextCueNumber());
            Form library = FormManager.ShowForm(LimeLight.GUI.__FormTypes.CueLibrary, TestProgram.MainWindow());
            // The cue clicked in the library, then Rename: confirmed, then given its new name.
            typeof(StateBrowserForm).GetField("selectedItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(library, cue);
            using (TestProgram.InDialog(confirm =>
            {
                TestProgram.InDialog(naming =>
                {
                    TestProgram.Field<TextBox>(naming, "inputTextBox").Text = "Cue renamed";
                    TestProgram.Click(TestProgram.Field<Control>(naming, "firstButton"));
                });
                Press(confirm, "button1");
            }))
                Press(library, "renameButton");
            Assert.Equal("Cue renamed", cue.GetDisplayName());
            TreeView tree = TestProgram.Field<TreeView>(library, "treeView");
            Assert.Equal("Cue renamed", tree.Nodes.Cast<TreeNode>().SelectMany(root => root.Nodes.Cast<TreeNode>()).Single(node => node.Tag == cue).Text);
            library.Close();
        }

        [Fact]
        public void AStatesMergeEntriesKeepWhatIsOnAndItsOverwriteEntriesClearIt()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            Fixture[] dimmers = WindowTests.PatchDimmers(2);
            foreach (Fixture dimmer in dimmers)
            {
                AppController.Show.SetActiveLevel(dimmer, dimmer.GetAttrib(0).GetTitle(), new Span(1f));
                AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Look " + dimmer.FixtureId, string.Empty, true);
            }
            StaticState first = show.FindStaticStateByName("Look " + dimmers[0].FixtureId), second = show.FindStaticStateByName("Look " + dimmers[1].FixtureId);
            Form library = FormManager.ShowForm(LimeLight.GUI.__FormTypes.StateLibrary, TestProgram.MainWindow());
            // A state's node right-clicked in the library, then one of its menu entries.
            TreeView tree = TestProgram.Field<TreeView>(library, "treeView");
            Action<StaticState, string> pick = (state, entry) =>
            {
                TreeNode node = tree.Nodes.Cast<TreeNode>().SelectMany(root => root.Nodes.Cast<TreeNode>()).Single(n => n.Tag == state);
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0) });
                ContextMenuStrip menu = TestProgram.Field<ContextMenuStrip>(library, "contextMenu");
                menu.Items.Cast<ToolStripItem>().Single(item => item.Text == entry).PerformClick();
                menu.Close();
            };
            AppController.Show.ClearAll();
            pick(first, "Bring to front (overwrite)");
            pick(second, "Bring to front (merge)");
            Assert.Equal(2, AppController.Show.ActiveState.LevelCount);
            pick(first, "Bring to front (overwrite)");
            Assert.Equal(1, AppController.Show.ActiveState.LevelCount);
            pick(first, "Blackout (merge)");
            pick(second, "Blackout (overwrite)");
            Assert.Equal(1, AppController.Show.PrimaryState.LevelCount);
            pick(first, "Blackout (merge)");
            Assert.Equal(2, AppController.Show.PrimaryState.LevelCount);
            AppController.Show.ClearPrimary();
            library.Close();
        }

        [Fact]
        public void AFadeChoiceMadeInTheCueListEditorsFadesWindowIsOnEachSelectedCue()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.StandAlone);
            Fixture dimmer = Patch(LibraryDimmer(), 0, 0);
            AppController.Show.SetActiveLevel(dimmer, dimmer.GetAttrib(0).GetTitle(), new Span(1f));
            AppController.Show.CommitSnapshot(false, show.GetNextStaticStateNumber(), "Full", string.Empty, true);
            using (CueListForm editor = new CueListForm())
            {
                editor.Show();
                for (int i = 0; i < 2; i++)
                {
                    Cue cue = show.CreateCue(show.GetNextCueNumber());
                    cue.AddItem(show.FindStaticStateByName("Full"));
                    editor.AddCue(cue);
                }
                TestProgram.Field<DataGridView>(editor, "cueGrid").SelectAll();
                // The window lists the dimmer of the cues, checked since it fades; OK gives that to both.
                bool shownFading = false;
                using (TestProgram.InDialog(dialog =>
                {
                    TreeView tree = TestProgram.Field<TreeView>(dialog, "outputTree");
                    shownFading = tree.GetNodeCount(true) == 3 && tree.Nodes[0].Nodes[0].Nodes[0].Checked;
                    TestProgram.Click(TestProgram.Field<Control>(dialog, "buttonOk"));
                }))
                    TestProgram.Click(ButtonOf(editor, "Fades"));
                Assert.True(shownFading);
                CueList list = TestProgram.Field<CueList>(editor, "cuelist");
                for (int i = 0; i < 2; i++)
                {
                    FixtureReference choice = (FixtureReference)Assert.Single(list.GetItem(i).GetChildren());
                    Assert.Same(dimmer.GetAttrib(0), choice.ResolveAttribute());
                    Assert.Equal(LimeLight.LLOutputManager.FadeMode.Fade, choice.GetFadeMode());
                }
                // The choice is saved with the cue and read back with it.
                StringWriter text = new StringWriter();
                list.GetItem(0).WriteXml(new System.Xml.XmlTextWriter(text));
                System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
                saved.LoadXml(text.ToString());
                CueBinding read = new CueBinding(saved.DocumentElement, list);
                Assert.Equal(LimeLight.LLOutputManager.FadeMode.Fade, ((FixtureReference)Assert.Single(read.GetChildren())).GetFadeMode());
            }
        }

        internal static Button ButtonOf(Form form, string text)
        {
            Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == text);
            Assert.NotNull(button);
            return button;
        }

        [Fact]
        public void ADamagedOrForeignShowFileIsRefusedAndSavingIsAllowedAgain()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            ShowData show = AppController.ActiveProject();
            string bad = Path.Combine(Path.GetTempPath(), "limelight-test-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                File.WriteAllText(bad, "<?xml version=\"1.0\"?><" + StringDecoder.DecryptString(-580247820) + "><");
                Assert.False(show.LoadFile(bad, false));
                Assert.False(AppController.IsSaveSuppressed());

                File.WriteAllText(bad, "<?xml version=\"1.0\"?><other/>");
                Assert.False(show.LoadFile(bad, false));
                Assert.False(AppController.IsSaveSuppressed());
                Assert.Equal(0, show.FixtureCount());
            }
            finally
            {
                File.Delete(bad);
            }
        }

        [Fact]
        public void AShowFileWithAnUnreadableFixtureIdIsRefusedAndSavingIsAllowedAgain()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            string root = StringDecoder.DecryptString(-580247820);
            string bad = Path.Combine(Path.GetTempPath(), "limelight-test-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // A palette level (ShowData.WriteSubControls) whose fixture id is not a number.
                File.WriteAllText(bad, "<?xml version=\"1.0\"?><" + root + "><CSubControl><sc scid=\"1\" name=\"Half\">" +
                    "<CAttribInfo><fixtId>one</fixtId></CAttribInfo></sc></CSubControl></" + root + ">");
                Assert.Throws<LightingException>(() => show.LoadFile(bad, false));
                Assert.False(AppController.IsSaveSuppressed());
            }
            finally
            {
                File.Delete(bad);
            }
        }

        private static void Press(object form, string button)
        {
            object b = TestProgram.Field<object>(form, button);
            b.GetType().GetMethod("OnClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(b, new object[] { b, EventArgs.Empty });
        }

        [Fact]
        public void EveryFixtureAddressingWarnsOfAnAddressPastTheUniverseAndPatchesNothing()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            int warnings = 0;
            // The dialogs are modal: a timer answers them as the user would.
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
            user.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (dialog is AddressingDialog)
                {
                    TestProgram.Field<RadioButton>(dialog, "everyFixtureRadio").Checked = true;
                    Press(dialog, "okButton");
                }
                else if (dialog is FixtureEditorForm)
                {
                    TestProgram.Field<TextBox>(dialog, "tbSelectDipAddress").Text = "600";
                    Press(dialog, "bAccept");
                }
                else if (dialog is MessageDialog)
                {
                    warnings++;
                    Press(dialog, "button3"); // stop the batch
                }
                else if (dialog != null)
                    dialog.Close();
            };
            using (FixtureManagerForm manager = new FixtureManagerForm())
            {
                manager.Show();
                TreeView library = TestProgram.Field<TreeView>(manager, "tv_Fixtures");
                library.SelectedNode = library.Nodes[0].Nodes[0];
                user.Start();
                Press(manager, "BTN_New");
                user.Stop();
            }
            Assert.Equal(1, warnings);
            Assert.Equal(0, show.FixtureCount());
        }

        [Fact]
        public void ACustomPaletteRecordedThroughItsDialogIsInTheShowWithItsLevels()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Pro);
            Fixture dimmer = Patch(LibraryDimmer(), 0, 0);
            Channel channel = dimmer.GetAttrib(0);
            AppController.Show.SetActiveLevel(dimmer, channel.GetTitle(), new Span(0.5f));

            // Custom Palettes › New (PalettePickerForm.NewButton_Click); the user names it and saves,
            // once with the number box emptied, which keeps the dialog open.
            DialogResult emptied = DialogResult.Abort;
            using (TestProgram.InDialog(dialog =>
            {
                dialog.Controls["txtLabel"].Text = "Half";
                string number = dialog.Controls["txtNum"].Text;
                dialog.Controls["txtNum"].Text = string.Empty;
                TestProgram.Click(dialog.Controls["controlStrip1"]);
                emptied = dialog.DialogResult;
                dialog.Controls["txtNum"].Text = number;
                TestProgram.Click(dialog.Controls["controlStrip1"]);
            }))
                AppController.Show.ApplyPalette();
            Assert.Equal(DialogResult.None, emptied);

            ChannelGroup palette = (ChannelGroup)Assert.Single(show.GetSlotSettingsList());
            Assert.Equal("Half", palette.channelName);
            int recorded = (int)Assert.Single(palette.FindMatchingFixtures());
            Assert.Same(channel, show.GetChannelAttribute(recorded));
            Assert.Equal(0.5f, show.GetLevelForSlot(recorded, palette));
        }
    }
}
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LimeLight.LLDataStructure;
using LLPluginBase;
using Xunit;

namespace LimeLight.Tests
{
    public class CommandLineTests
    {
        private static bool Run(string line, out string error)
        {
            string lastGood;
            return CommandParser.TryParseCommand(line, out error, new ArrayList(), true, out lastGood);
        }

        private static float Level(Fixture fixture)
        {
            FixtureSetting[] levels = AppController.Show.PrimaryState.GetLevels().Where(l => l.Fixture == fixture).ToArray();
            Assert.Single(levels);
            return levels[0].GetFixture().GetEnd();
        }

        [Fact]
        public void ATypedLevelLandsInTheProgrammer()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(2);
            string error;
            Assert.True(Run("f2@50%", out error), error);
            Assert.Equal(0.5f, Level(dimmers[1]), 2);
            Assert.Empty(AppController.Show.PrimaryState.GetLevels().Where(l => l.Fixture == dimmers[0]));
        }

        [Fact]
        public void ARangeSetsEveryFixtureBetweenItsEnds()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(3);
            string error;
            Assert.True(Run("f3/1@255v", out error), error);
            Assert.All(dimmers, d => Assert.Equal(1f, Level(d), 2));
        }

        [Fact]
        public void LevelsReadInTheirUnitsAndZeroTakesTheLevelOut()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(1);
            string error;
            Assert.True(Run("1@0.25d", out error), error); // a bare number is a fixture
            Assert.Equal(0.25f, Level(dimmers[0]), 2);
            Assert.True(Run("f1.Intensity@51v", out error), error); // one attribute by name
            Assert.Equal(0.2f, Level(dimmers[0]), 2);
            Assert.True(Run("f1@0%", out error), error);
            Assert.Empty(AppController.Show.PrimaryState.GetLevels());
        }

        [Fact]
        public void CommandsThatCannotRunAreRefusedAndChangeNothing()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(1);
            string error;
            Assert.False(Run("f7@50%", out error)); // no such fixture
            Assert.NotEqual(string.Empty, error);
            Assert.False(Run("f1@50q", out error)); // no such unit
            Assert.False(Run("f1.nothing@50%", out error)); // no such attribute
            Assert.False(Run("f1@", out error)); // no level
            Assert.False(Run("f1.Intensity@300%", out error)); // past the channel's range
            Assert.NotEqual(string.Empty, error);
            Assert.False(Run("fx", out error));
            Assert.False(Run("", out error));
            Assert.Empty(AppController.Show.PrimaryState.GetLevels());
        }
    }

    public class FadeTests
    {
        [Fact]
        public void AFaderFadesUpThroughEvenStepsOnTheSchedulersThread()
        {
            CoreShow.WithDimmers(1);
            Fader fader = new Fader(1.0);
            fader.SetUpTime(1000);
            List<float> levels = new List<float>();
            fader.AddLevelListener((s, e) => { if (e.Payload == PayloadEventArgs.ChangeMode.Fade) lock (levels) levels.Add(fader.GetCurrentLevel()); });
            Assert.True(fader.Go(1f, Fader.FadeCommand.Up));
            Assert.True(fader.IsRunning());
            Assert.True(CoreShow.WaitFor(() => !fader.IsRunning(), 5000));
            float[] steps;
            lock (levels) steps = levels.ToArray();
            Assert.Equal(10, steps.Length);
            for (int i = 0; i < steps.Length; i++)
                Assert.Equal(0.1f * (i + 1), steps[i], 3);
            Assert.Equal(FadeState.Held, fader.GetFadeState());
        }

        [Fact]
        public void AnUpToTheLevelAFaderAlreadyHoldsEndsThereAndKeepsItsLevel()
        {
            CoreShow.WithDimmers(1);
            Fader fader = new Fader(4.0);
            fader.SetUpTime(1000);
            fader.Go(1f, Fader.FadeCommand.Up);
            Assert.True(CoreShow.WaitFor(() => !fader.IsRunning(), 5000));
            fader.Go(1f, Fader.FadeCommand.Up); // pressed again at the level it holds
            Assert.True(CoreShow.WaitFor(() => !fader.IsRunning(), 5000));
            Assert.Equal(1f, fader.GetCurrentLevel());
            Assert.Equal(FadeState.Held, fader.GetFadeState());
        }
    }

    public class FadeRuleTests
    {
        [Fact]
        public void LatchedAndStepCommandsLandWhereTheirRulesSay()
        {
            CoreShow.WithDimmers(1);
            ShowData show = AppController.ActiveProject();
            show.SetGridLevel(0.5f);
            Fader fader = new Fader(2.0);
            fader.Go(1f, Fader.FadeCommand.Down); // a release with nothing raised
            Assert.Equal(0f, fader.GetCurrentLevel());
            fader.Go(1f, Fader.FadeCommand.Up); // scaled by the grid, and held
            Assert.Equal(0.5f, fader.GetCurrentLevel());
            Assert.Equal(FadeState.Held, fader.GetFadeState());
            fader.Go(1f, Fader.FadeCommand.Down);
            Assert.Equal(0f, fader.GetCurrentLevel());
            Assert.Equal(FadeState.None, fader.GetFadeState());
            fader.Go(0.3f, Fader.FadeCommand.Direct);
            fader.Go(0.8f, Fader.FadeCommand.StepUp); // not scaled by the grid
            Assert.Equal(0.8f, fader.GetCurrentLevel());
            fader.Go(0f, Fader.FadeCommand.StepDown); // back to the level before the step
            Assert.Equal(0.3f, fader.GetCurrentLevel());
            Assert.False(fader.IsRunning());
        }

        private static int StepsToHalf(bool normalize)
        {
            Fader fader = new Fader(3.0);
            fader.SetUpStepTime(1000);
            fader.SetNormalizeDown(normalize);
            int steps = 0;
            fader.AddLevelListener((s, e) => { if (e.Payload == PayloadEventArgs.ChangeMode.Fade) steps++; });
            fader.Go(0.5f, Fader.FadeCommand.Direct);
            Assert.True(CoreShow.WaitFor(() => !fader.IsRunning(), 5000));
            Assert.Equal(0.5f, fader.GetCurrentLevel(), 3);
            return steps;
        }

        [Fact]
        public void ANormalizedFadeKeepsItsRateAndAPlainOneItsTime()
        {
            CoreShow.WithDimmers(1);
            Assert.Equal(5, StepsToHalf(true));
            Assert.Equal(10, StepsToHalf(false));
        }

        [Fact]
        public void APositionFadeTakesTheWayItsCurveAsksFor()
        {
            Assert.Equal(FadeDirection.Wrapped, FadeTransition.GetDirection(0.1f, 0.9f, FadeCurve.Shortest));
            Assert.Equal(FadeDirection.Direct, FadeTransition.GetDirection(0.1f, 0.3f, FadeCurve.Shortest));
            Assert.Equal(FadeDirection.Direct, FadeTransition.GetDirection(0.1f, 0.3f, FadeCurve.Direct));
            Assert.Equal(FadeDirection.Wrapped, FadeTransition.GetDirection(0.3f, 0.1f, FadeCurve.Clockwise));
            Assert.Equal(FadeDirection.Direct, FadeTransition.GetDirection(0.3f, 0.1f, FadeCurve.CounterClockwise));
        }
    }

    public class TimeSourceTests
    {
        [Fact]
        public void BothTimeSourcesLoadFromTheirFolderAndTheClockReadsThem()
        {
            TestProgram.NewShow(AccessLevel2.Dmx);
            ILLTimeSourcePlugin[] sources = AppController.Router.TimeSourcePlugins.Cast<ILLTimeSourcePlugin>().ToArray();
            Assert.Equal(new[] { "SystemTime", "WinampTime" }, sources.Select(s => s.GetType().Assembly.GetName().Name).OrderBy(n => n));

            TimeSourceClock system = new TimeSourceClock(sources.Single(s => s.GetType().Assembly.GetName().Name == "SystemTime"));
            long before = (long)DateTime.Now.TimeOfDay.TotalMilliseconds;
            long now = system.GetCurrentTime();
            long after = (long)DateTime.Now.TimeOfDay.TotalMilliseconds;
            if (after >= before)
                Assert.InRange(now, before, after);

            TimeSourceClock winamp = new TimeSourceClock(sources.Single(s => s.GetType().Assembly.GetName().Name == "WinampTime"));
            long first = winamp.GetCurrentTime();
            Thread.Sleep(200);
            Assert.InRange(winamp.GetCurrentTime() - first, 150, 2000);
            Assert.Equal(0, new TimeSourceClock().GetCurrentTime());
        }
    }

    public class ChaseStepTests
    {
        /// <summary>A linear chase over the dimmers, three steps long, one fixture lit and off as given.</summary>
        private static ShapeData LinearChase(Fixture[] dimmers, int off)
        {
            fixtureGroup grid = new fixtureGroup(1);
            foreach (Fixture d in dimmers)
                grid.addWithPos(new FixtureItem(d));
            ShapeData shape = ShapeData.CreateDefault();
            shape.Shape = new PluginReference("chase", new StandardChases.LinearChase());
            shape.Fixtures = grid;
            shape.Values = new object[] { 0f, 100f };
            shape.Address = 3;
            shape.Channel = 1;
            shape.Universe = off;
            return shape;
        }

        [Fact]
        public void AChasePluginGivesEachFixtureItsLevelAtEachStep()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(3);
            ShapeData shape = LinearChase(dimmers, 2);
            FixtureGroup2 group = new FixtureGroup2(1);
            Assert.True(PreviewJobRunner.BuildSteps(shape, group));
            Assert.Equal(3, group.ShapeRecords.Count);
            foreach (FixtureStepPair pair in group.ShapeRecords)
            {
                int k = Array.IndexOf(dimmers, pair.fixture);
                Assert.Equal(Enumerable.Range(0, 3).Select(s => s == k ? 100f : 0f), pair.steps.Select(s => s.levelZ));
            }
            // Colours on dimmers: no colour is near, so each step stays dark and the build goes on.
            shape.Values = new object[] { System.Drawing.Color.Red, System.Drawing.Color.Blue };
            FixtureGroup2 colours = new FixtureGroup2(2);
            Assert.True(PreviewJobRunner.BuildSteps(shape, colours));
            Assert.Equal(3, colours.ShapeRecords.Count);
        }

        [Fact]
        public void ACosineProductEffectHasAValueAtItsFirstPixel()
        {
            TestProgram.OpenShow(AccessLevel2.Dmx);
            // As the effect engine samples a period (ChannelBinder.RefreshAll), from pixel 0.
            ScaleSettings xyz = new ScaleSettings(ScaleSettings.FallbackValue, ScaleSettings.FallbackValue, ScaleSettings.FallbackValue);
            WaveEffects.ApplyEffectMode(EffectMode.CosineProduct, new ShapeSettings(), ref xyz, 600);
            Assert.False(float.IsNaN(xyz.GetFractionOne()));
        }

        [Fact]
        public void APreviewItsChaseRefusesStillLetsLeavingPreviewTakeOffTheLastOne()
        {
            Fixture[] dimmers = CoreShow.WithDimmers(3);
            TestProgram.MainWindow();
            List<ShapeGeneratorForm.PreviewStatus> told = new List<ShapeGeneratorForm.PreviewStatus>();
            // As the Shape Generator builds it (BuildShapeData), selected and reporting to its window.
            Func<int, ShapeData> shape = off =>
            {
                ShapeData s = LinearChase(dimmers, off);
                s.IsSelected = true;
                s.Layout = status => told.Add(status);
                return s;
            };
            Cue live = AppController.Show.GetMasterCue();
            int before = live.StackSize();
            PreviewJobRunner.RunPreview(shape(2));
            Assert.Equal(before + 1, live.StackSize());
            // One on and one off cannot cover three fixtures: the chase refuses, with a message.
            using (TestProgram.InDialog(d => d.Close()))
                PreviewJobRunner.RunPreview(shape(1));
            Assert.Equal(ShapeGeneratorForm.PreviewStatus.PreviewFailed, told.Last());
            // The window leaves preview on that report (ShapeGeneratorForm.SetPreviewing(false)).
            PreviewJobRunner.CancelPreview(0);
            Assert.Equal(before, live.StackSize());
        }
    }
}

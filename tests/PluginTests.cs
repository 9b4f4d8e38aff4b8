using System;
using System.Linq;
using LLPluginBase;
using StandardChases;
using Xunit;

namespace LimeLight.Tests
{
    public class ChasePluginTests
    {
        // Each row is one step: the level of fixture 0, 1, 2, ... as the host reads it.
        private static float[][] Cycle(ILLChasePlugin chase, int repeatOver, int mod1, int mod2)
        {
            chase.Initialize();
            Assert.Equal("", chase.SetChaseInfo(repeatOver, mod1, mod2));
            return Enumerable.Range(0, chase.StepCount)
                .Select(s => Enumerable.Range(0, repeatOver).Select(f => chase.GetStep(f, s)).ToArray())
                .ToArray();
        }

        private static float[][] Rows(params string[] rows)
        {
            return rows.Select(r => r.Split(' ').Select(float.Parse).ToArray()).ToArray();
        }

        [Fact]
        public void EachChaseStepsThroughItsPattern()
        {
            Assert.Equal(Rows("1 0 0", "0 1 0", "0 0 1"), Cycle(new LinearChase(), 3, 1, 2));
            Assert.Equal(Rows("1 0 0 1", "0 1 1 0", "0 1 1 0", "1 0 0 1"), Cycle(new BounceChase(), 4, 1, 0));
            Assert.Equal(Rows("1 0 0 1", "0 1 1 0"), Cycle(new EndsInChase(), 4, 1, 1));
            Assert.Equal(Rows("1 0 0 0", "0 1 0 0", "0 0 1 0", "0 0 0 1", "0 0 1 0", "0 1 0 0"), Cycle(new PingPongChase(), 4, 1, 0));
            Assert.Equal(Rows("1 0 0 0.5", "0.5 1 0 0", "0 0.5 1 0", "0 0 0.5 1"), Cycle(new TrailChase(), 4, 1, 1));
        }

        [Fact]
        public void LinearChaseWrapsTheLitRunPastTheEndOfTheCycle()
        {
            Assert.Equal(Rows("1 0 0 0 1", "1 1 0 0 0", "0 1 1 0 0", "0 0 1 1 0", "0 0 0 1 1"), Cycle(new LinearChase(), 5, 2, 3));
        }

        [Fact]
        public void EndsInChaseRepeatsAShortOnOffCycleAcrossEachHalf()
        {
            // Ten fixtures, one pair on and one pair off: no fixture stays lit at every step.
            Assert.Equal(Rows("1 0 1 0 1 1 0 1 0 1", "0 1 0 1 0 0 1 0 1 0"), Cycle(new EndsInChase(), 10, 1, 1));
        }

        [Fact]
        public void RandomChaseLightsTheSameNumberEachStepAndKeepsEachStepsDraw()
        {
            var chase = new RandomChase();
            var cycle = Cycle(chase, 5, 2, 0);
            Assert.Equal(50, cycle.Length);
            Assert.All(cycle, step => Assert.Equal(2, step.Count(level => level == 1)));
            Assert.Equal(cycle[7], Enumerable.Range(0, 5).Select(f => chase.GetStep(f, 7)).ToArray());
            Assert.Equal(0.1f, chase.TimeMultiplier);
        }

        [Fact]
        public void SetChaseInfoRefusesSettingsThePatternCannotRun()
        {
            Assert.NotEqual("", new LinearChase().SetChaseInfo(6, 2, 3));
            Assert.NotEqual("", new PingPongChase().SetChaseInfo(4, 4, 0));
            Assert.NotEqual("", new RandomChase().SetChaseInfo(4, 4, 0));
            Assert.Equal("", new LinearChase().SetChaseInfo(6, 3, 3));
        }

        [Fact]
        public void ModifierLimitsFollowTheGroupSize()
        {
            ILLChasePlugin[] chases = { new LinearChase(), new BounceChase(), new EndsInChase(), new PingPongChase(), new RandomChase(), new TrailChase() };
            Assert.Equal(new[] { 8, 4, 4, 7, 7, 7 }, chases.Select(c => c.GetMod1Max(8)));
            Assert.Equal(new[] { 8, 0, 4, 0, 0, 7 }, chases.Select(c => c.GetMod2Max(8)));
        }
    }

    public class SystemTimeSourceTests
    {
        [Fact]
        public void CurrentTimeIsMillisecondsSinceLocalMidnight()
        {
            ILLTimeSourcePlugin source = new WinampTime.ThePlugin();
            long before = (long)DateTime.Now.TimeOfDay.TotalMilliseconds;
            long now = source.CurrentTime;
            long after = (long)DateTime.Now.TimeOfDay.TotalMilliseconds;
            if (after >= before) // not across midnight
                Assert.InRange(now, before, after);
            Assert.Null(source.ConfigPanel);
        }
    }
}

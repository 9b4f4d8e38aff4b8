extern alias Winamp;
using System.Threading;
using LLPluginBase;
using Xunit;

namespace LimeLight.Tests
{
    public class WindowsStandInTests
    {
        [Fact]
        public void WinampTimeSourceFollowsThePlayersTrackPosition()
        {
            ILLTimeSourcePlugin source = new Winamp::WinampTime.ThePlugin();
            long first = source.CurrentTime;
            Thread.Sleep(30);
            Assert.InRange(source.CurrentTime, first + 30, long.MaxValue);
        }
    }
}

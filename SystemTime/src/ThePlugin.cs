/*
 * Reports the local time of day to a host expecting an ILLTimeSourcePlugin, as milliseconds since
 * local midnight, through CurrentTime. It offers no configuration panel, and Initialize and
 * Dispose do nothing, so the host needs no set-up call before reading the time.
 */
using System;
using System.Windows.Forms;
using LLPluginBase;

namespace WinampTime
{
    public class ThePlugin: ILLTimeSourcePlugin
    {
        public string Name
        {
            get
            {
                return "System Time Plugin";
            }
        }

        public string Description
        {
            get
            {
                return "Gets the current system time";
            }
        }

        public string Author
        {
            get
            {
                return "Jane Doe, Contoso Systems";
            }
        }

        public string Version
        {
            get
            {
                return "1.0";
            }
        }
   
        public UserControl ConfigPanel
        {
            get
            {
                return null;
            }
        }

        public void Initialize() { }
        public void Dispose() { }

        public long CurrentTime
        {
            get
            {
                // The value restarts at zero each local midnight. Example: 13:05:02.250 gives
                // 46,800,000 + 300,000 + 2,250 = 47,102,250; the cast drops any fraction of a
                // millisecond.
                return (long)DateTime.Now.TimeOfDay.TotalMilliseconds;
            }
        }
    }
}

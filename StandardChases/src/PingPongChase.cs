/*
 * Slides a window of nOn lit positions from one end of the row to the other and back. StepCount
 * covers the out and back legs, and GetStep folds the second half of the steps onto the first to
 * find where the window starts. SetChaseInfo stores the settings and has to run before either of
 * them reads them.
 */
using System;

namespace StandardChases
{
    public class PingPongChase : LLPluginBase.ILLChasePlugin
    {
        private int nOn = 0;
        private int nRepeat = 0;

        public PingPongChase() { }

        public string Name
        {
            get
            {
                return "Ping Pong";
            }
        }

        public string Description
        {
            get
            {
                return "Turns on a number of lights one after the other then goes back again.";
            }
        }

        public string Description3d
        {
            get
            {
                return "";
            }
        }

        public string Author
        {
            get
            {
                return "Brightwell Fixtures Co";
            }
        }

        public string Version
        {
            get
            {
                return "1.0";
            }
        }

        public bool ThreeDOnly
        {
            get
            {
                return false;
            }
        }

        public float TimeMultiplier
        {
            get
            {
                return 1;
            }
        }

        public string Modifier1Name
        {
            get
            {
                return "No. of Fixtures On";
            }
        }

        public string Modifier2Name
        {
            get
            {
                return "";
            }
        }

        public int GetMod1Max(int nRepeatOver)
        {
            return nRepeatOver - 1;
        }

        public int GetMod2Max(int nRepeatOver)
        {
            return 0;
        }

        public void Initialize()
        {
        }

        public void Dispose() { }

        public string SetChaseInfo(int nRepeatOver, int mod1, int mod2)
        {
            nRepeat = nRepeatOver;
            nOn = mod1;
            // nOn below nRepeat keeps StepCount above zero; GetMod1Max offers the same ceiling.
            if (nOn >= nRepeat)
                return "'No. of fixtures on' must be less than 'No. of fixtures to repeat over'!";
            return "";
        }

        public float GetStep(int f, int s)
        {
            int n = StepCount;
            // Reflects steps in the second half. With nRepeat 5 and nOn 2, StepCount is 6 and
            // steps 0 to 5 give starts 0, 1, 2, 3, 2, 1, so the window covers positions 3 and 4
            // once and turns back.
            if (s >= (n / 2))
                s = n - s;
            if (f >= s && f < s + nOn)
                return 1;
            return 0;
        }

        public int StepCount
        {
            get
            {
                // Twice the number of moves the window makes from start to end, one leg each way.
                return ((nRepeat - nOn) * 2);
            }
        }
    }
}

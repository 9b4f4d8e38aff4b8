/*
 * Lights a window of nOn positions that enters from both ends of a row of nRepeat, meets in the
 * middle and carries on past, so each side finishes at the opposite end. SetChaseInfo stores the
 * repeat count and mod1, which GetStep and StepCount then read, so it has to run before them; mod2
 * is ignored.
 */
using System;

namespace StandardChases
{
    public class BounceChase : LLPluginBase.ILLChasePlugin
    {
        private int nOn = 0;
        private int nRepeat = 0;

        public BounceChase() { }

        public string Name
        {
            get
            {
                return "Bounce";
            }
        }

        public string Description
        {
            get
            {
                return "Starts at both ends of a row and moves towards the middle. When the middle is reached works back out.";
            }
        }

        public string Description3d
        {
            get
            {
                return "Works on whole columns.";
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
                return "No. of Fixture Pairs On";
            }
        }

        public string Modifier2Name
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Pairs come in from both ends, so integer halving caps mod1: 7 gives 3.
        /// </summary>
        public int GetMod1Max(int nRepeatOver)
        {
            return nRepeatOver / 2;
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
            return "";
        }

        public float GetStep(int f, int s)
        {
            // n is the mirror of f across the row: with nRepeat 6, f 0 maps to 5 and f 2 maps to
            // 3.
            int n = nRepeat - f - 1;
            // f is lit during steps f to f+nOn-1, and also during the steps when its mirror n is
            // lit. With nRepeat 6 and nOn 1, step 0 lights 0 and 5, step 2 lights 2 and 3, and
            // step 5 lights 5 and 0 again.
            if (((s >= f && s - f < nOn) || (s >= n && s - n < nOn)))
                return 1;
            return 0;
        }

        public int StepCount
        {
            get
            {
                // The last window starts at step nRepeat-1 and stays for nOn steps, so nRepeat 6
                // and nOn 1 give 6 steps.
                return (nOn + nRepeat - 1);
            }
        }
    }
}

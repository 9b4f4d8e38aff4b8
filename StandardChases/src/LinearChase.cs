/*
 * Moves a block of nOn lit positions along the row, followed by nOff unlit ones, and repeats every
 * nOn+nOff steps. SetChaseInfo stores the settings and rejects a cycle shorter than the row.
 * GetStep then decides each position's state at a step without reducing f, which only works
 * because of that check.
 */
using System;

namespace StandardChases
{
    public class LinearChase : LLPluginBase.ILLChasePlugin
    {
        private int nOn = 0;
        private int nOff = 0;
        private int nRepeat = 0;

        public LinearChase() { }

        public string Name
        {
            get
            {
                return "Linear";
            }
        }

        public string Description
        {
            get
            {
                return "Turns on a number of lights one after the other.";
            }
        }

        public string Description3d
        {
            get
            {
                return "Works first along a row. When the end of a row is encountered goes onto the next.";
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
                return "No. of Fixtures Off";
            }
        }

        public int GetMod1Max(int nRepeatOver)
        {
            return nRepeatOver;
        }

        public int GetMod2Max(int nRepeatOver)
        {
            return nRepeatOver;
        }

        public void Initialize()
        {
        }

        public void Dispose() { }

        public string SetChaseInfo(int nRepeatOver, int mod1, int mod2)
        {
            nRepeat = nRepeatOver;
            nOn = mod1;
            nOff = mod2;
            // Keeps every f below nOn+nOff so that GetStep can compare f with s directly. A
            // non-empty string carries the message, and the fields are already set either way.
            if (nOn + nOff < nRepeat)
                return "Total of 'No. of fixtures on' plus 'No. of fixtures off' cannot be less than 'No. of fixtures to repeat over'!";
            return "";
        }

        public float GetStep(int f, int s)
        {
            // The first clause lights f for nOn steps from step f, and the second handles a window
            // that wraps past the last step. With nOn 2 and nOff 3, f 4 is lit at s 4 and, because
            // 4 > 3+0, at s 0, but not at s 1.
            if ((s >= f && s - f < nOn) || (f > nOff + s))
                return 1;
            return 0;
        }

        public int StepCount
        {
            get
            {
                return (nOn + nOff);
            }
        }
    }
}

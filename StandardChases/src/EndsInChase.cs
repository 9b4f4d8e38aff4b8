/*
 * Runs the on/off pattern from both ends toward the middle. Positions in the first half count up
 * from the start, and positions in the second half count from the far end, so mirrored positions
 * always share a state. SetChaseInfo stores the count and both modifiers and precomputes the
 * midpoint that GetStep uses to pick a side, so it has to run before GetStep and StepCount. The
 * pattern repeats every nOn+nOff steps and restarts rather than reversing.
 */
using System;

namespace StandardChases
{
    public class EndsInChase : LLPluginBase.ILLChasePlugin
    {
        private int nOn = 0;
        private int nOff = 0;
        private int nRepeat = 0;
        private int halfNRepeat = 0;

        public EndsInChase() { }

        public string Name
        {
            get
            {
                return "Both Ends In";
            }
        }

        public string Description
        {
            get
            {
                return "Starts at both ends of a row and moves towards the middle. When the middle is reached it restarts.";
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
                return "No. of Fixture Pairs Off";
            }
        }

        public int GetMod1Max(int nRepeatOver)
        {
            return nRepeatOver / 2;
        }

        public int GetMod2Max(int nRepeatOver)
        {
            return nRepeatOver / 2;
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
            // Rounds up so an odd middle falls in the first half. nRepeat 7 gives 4, so f 0 to 3
            // count from the start and f 4 to 6 mirror to 2, 1 and 0.
            halfNRepeat = (int)Math.Ceiling((double)nRepeat / 2);
            return "";
        }

        public float GetStep(int f, int s)
        {
            int n;
            // Same on/off and wrap test as the linear chase, applied to f within one on/off cycle.
            if (f < halfNRepeat)
            {
                // Reduces f into a single on/off cycle. The guard avoids a zero divisor when both
                // modifiers are 0.
                n = (nOn + nOff) > 0 ? f % (nOn + nOff) : f;
                // The second clause wraps the window past the end of the cycle. With nOn 2 and
                // nOff 2, n 3 is lit at s 3 and, because 3 > 2+0, also at s 0.
                if ((s >= n && s - n < nOn) || (n > nOff + s))
                    return 1;
                return 0;
            }
            else
            {
                // Distance from the far end, so f 6 of 7 becomes 0 and lights together with f 0.
                n = nRepeat - f - 1;
                n = (nOn + nOff) > 0 ? n % (nOn + nOff) : n;
                if ((s >= n && s - n < nOn) || (n > nOff + s))
                    return 1;
                return 0;
            }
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

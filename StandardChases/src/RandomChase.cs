/*
 * Lights nOn randomly chosen positions at each step, using ten steps per position and a shorter
 * time scale. Each step's pattern is generated on the first GetStep call for that step and then
 * cached, so every position asked about the same step sees the same set. SetChaseInfo sizes and
 * clears the cache, so it has to run before GetStep, and calling it again produces new random
 * patterns.
 */
using System;

namespace StandardChases
{
    public class RandomChase : LLPluginBase.ILLChasePlugin
    {
        private int nOn = 0;
        private int nRepeat = 0;
        private Random rnd = new Random();

        public RandomChase() { }

        public string Name
        {
            get
            {
                return "Random";
            }
        }

        public string Description
        {
            get
            {
                return "Turns on lights in a random order.";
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
                return 0.1f;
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

        #region "Precalculated Step Values"

        /// <summary>
        /// Steps per position: nRepeat 4 gives a StepCount of 40, each step with its own pattern.
        /// </summary>
        private const int stepMultiplier = 10;
        private float[,] steps;
        private bool[] stepInitialised;

        #endregion

        public string SetChaseInfo(int nRepeatOver, int mod1, int mod2)
        {
            nRepeat = nRepeatOver;
            nOn = mod1;
            // The pick loop in GetStep ends only when nOn is at most nRepeat. On rejection the
            // arrays are left as they were.
            if (nOn >= nRepeat)
                return "'No. of fixtures on' must be less than 'No. of fixtures to repeat over'!";
            // One row per step and one column per position. The flags below mark which rows have
            // been filled.
            steps = new float[StepCount, nRepeat];
            stepInitialised = new bool[StepCount];
            for (int s = 0; s < StepCount; s++)
                stepInitialised[s] = false;
            return "";
        }

        public float GetStep(int f, int s)
        {
            // Builds row s only once. It clears the row, then draws random positions and keeps
            // only those not yet lit until nOn distinct ones are set, so the count is exact even
            // when draws repeat.
            if (!stepInitialised[s])
            {
                for (int f1 = 0; f1 < nRepeat; f1++)
                    steps[s, f1] = 0;
                int onCount = 0;
                while (onCount < nOn)
                {
                    int v1 = rnd.Next(nRepeat);
                    if (steps[s,v1] == 0)
                    {
                        steps[s,v1] = 1;
                        onCount++;
                    }
                }
                stepInitialised[s] = true;
            }
            // Later calls for the same s read the stored row, so all positions agree on one
            // pattern per step.
            return steps[s, f];
        }

        public int StepCount
        {
            get
            {
                return nRepeat * stepMultiplier;
            }
        }
    }
}

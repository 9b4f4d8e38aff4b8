/*
 * Moves a block of nOn fully lit positions along the row, followed by a trail whose level falls
 * off evenly toward zero, and wraps from the last position back to the first. SetChaseInfo stores
 * the settings and the fade per trail step. GetStep works out how many steps ago the front of the
 * block reached f and turns that age into a level. StepCount equals the row length.
 */
using System;

namespace StandardChases
{
    public class TrailChase : LLPluginBase.ILLChasePlugin
    {
        private int nOn = 0;
        private int trail = 0;
        private int nRepeat = 0;
        private float traildec = 1;

        public TrailChase() { }

        public string Name
        {
            get
            {
                return "Trail";
            }
        }

        public string Description
        {
            get
            {
                return "Turns on a number of lights one after the other and leaves a trail.";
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
                return "Trail Length";
            }
        }

        public int GetMod1Max(int nRepeatOver)
        {
            return nRepeatOver - 1;
        }

        public int GetMod2Max(int nRepeatOver)
        {
            return nRepeatOver - 1;
        }

        public void Initialize()
        {
        }

        public void Dispose() { }

        public string SetChaseInfo(int nRepeatOver, int mod1, int mod2)
        {
            nRepeat = nRepeatOver;
            nOn = mod1;
            trail = mod2;
            if (trail >= 0)
                traildec = 1.0f / (trail + 1);
            return "";
        }

        public float GetStep(int f, int s)
        {
            int t = 0;
            bool s2 = false;
            if (s >= f)
            {
                // Age since the front reached f within the current pass.
                t = s - f;
                s2 = true;
            }
            else
            {
                // When s is before f, f may still be lit or trailing from the previous pass. Its
                // age is then s plus the steps left after f, which is nRepeat - f.
                if (f > nRepeat - nOn - trail + s)
                {
                    t = s - (f - nRepeat);
                    s2 = true;
                }
            }
            if (s2)
            {
                if (t < nOn)
                    return 1;
                t -= nOn;
                if (t < trail)
                    return 1 - traildec * (t + 1);
            }
            return 0;
        }

        public int StepCount
        {
            get
            {
                return nRepeat;
            }
        }
    }
}

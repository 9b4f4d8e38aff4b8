using System.Collections;

// ReSharper disable once CheckNamespace
namespace LimeLight.LLDataStructure {
    /// <summary>
    /// This structure organizes a list of slots in a cue/chase. Each index in the list corresponds to one of the attributes 
    /// that all cues/chases handle. This an index of a tree structure that ends in the overal colour, which we thought should
    /// be easy for the cues to access so it doesn't have to go through all the slots later on
    /// </summary>
    public class ColourStack : System.Collections.Generic.List<ColourMixer> {
        /// <summary>
        /// Any value outside rgb, Cmy and Hsl, none included, is skipped when the output colour is
        /// mixed.
        /// </summary>
        public enum __ColSpace { none, rgb, Cmy, Hsl } //these are the fundamental types of colour spaces I understand, but I don't necessarily want to limit the code to these
        /// <summary>
        /// The slot that AddComponent writes into; it changes only when StartNewSlot runs.
        /// </summary>
        ColourMixer curColor;
        /// <summary>
        /// Stays -1 only if a caller passes -1; LayerStacks compares this id between two stacks.
        /// </summary>
        int colAttribId = -1; //the index of the colour attribute this stack is for (data should be done on the colour space type)
        float masterAlpha = 1;
        HsvColor col = new HsvColor(); // The end resulting colour described by this stack

        public ColourStack(int colAttribId) {
            this.colAttribId = colAttribId;
        }

        /// <summary>
        /// Appends the other stack's slot references as they are, not copies, and skips null slots.
        /// Adding a stack to itself does nothing, which also avoids looping over a list while it
        /// grows.
        /// </summary>
        public void Add(ColourStack item) {
            if (item == this) {
                return;
            }
            for (int i = 0; i < item.Count; i++) {
                if (item[i] != null) {
                    Add(item[i]);
                }
            }
        }

        //takes values from another stack, unless they are identified within the 
        public void AddWithAlpha(ColourStack item, ArrayList alphaAttribs, float alpha) {
            foreach(ColourMixer slot in item){
                if (slot == null){
                    continue;
                }
                if (alpha < 1){
                    var newSlot = slot.Clone();
                    alphaCheck(alphaAttribs, alpha, newSlot, 0);
                    alphaCheck(alphaAttribs, alpha, newSlot, 1);
                    alphaCheck(alphaAttribs, alpha, newSlot, 2);

                    Add(newSlot);
                }else{
                    Add(slot);
                }
            }
        }

        /// <summary>
        /// Scales the target of channel index by alpha only when that channel's real attribute is
        /// in alphaAttribs. With alpha 0.5, a scale of 0.8 becomes 0.4.
        /// </summary>
        private void alphaCheck(ArrayList alphaAttribs, float alpha, ColourMixer slot, int index) {
            // Needs an active project, and each slot must have at least three channels for indexes
            // 0 to 2.
            Channel tr = AppController.ActiveProject().GetChannelAttribute(slot.Channels[index].Target.GetCueIndex());
            if (tr != null) {
                foreach(string attrib in alphaAttribs) {
                    if (attrib == tr.GetTitle()) {
                        slot.Channels[index].Target.scale *= alpha;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The first component creates a slot by itself. After that, components go into the current
        /// slot until StartNewSlot is called.
        /// </summary>
        public void AddComponent(ColMixWrapper comp) {
            if (curColor == null) {
                StartNewSlot();
            }
            curColor.SetChannel(comp);
        }

        public void StartNewSlot() {
            curColor = new ColourMixer();
            Add(curColor);
        }

        public virtual HsvColor GetOutputColor() {
            UpdateOutputStack();
            return col;
        }

        /// <summary>
        /// This permanently appends a slot to the stack, so each call whose last slot is not fully
        /// on adds another one.
        /// </summary>
        public void UpdateOutputStack() {
            //add extra slot in case the only slots in the stack are invisible, that way you get black.
            if (Count == 0 || !this[Count - 1].IsFullyOn()) {
                Add(new ColourMixer(__ColSpace.rgb));
            }
            HsvColor tempColor = new HsvColor();
            //go through the colour stack from the bottom up, keeping track of the overall colour cuecontrol
            for (int i = Count - 1; i >= 0; i--) {
                ColourMixer slot = this[i];
                switch (slot.ColourSpace) {
                    case __ColSpace.rgb:
                        tempColor.SetRedFraction(slot.MixChannel0(tempColor.GetRedFraction(), masterAlpha));
                        tempColor.SetGreenFraction(slot.MixChannel1(tempColor.GetGreenFraction(), masterAlpha));
                        tempColor.SetBlueFraction(slot.MixChannel2(tempColor.GetBlueFraction(), masterAlpha));
                        break;
                    case __ColSpace.Cmy:
                        tempColor.SetInverseRedFraction(slot.MixChannel0(tempColor.GetInverseRedFraction(), masterAlpha));
                        tempColor.SetInverseGreenFraction(slot.MixChannel1(tempColor.GetInverseGreenFraction(), masterAlpha));
                        tempColor.SetInverseBlueFraction(slot.MixChannel2(tempColor.GetInverseBlueFraction(), masterAlpha));
                        break;
                    case __ColSpace.Hsl:
                        // Hue uses ComputeChannel rather than MixChannel0, so hue does not go
                        // through the same mix as the other two channels.
                        tempColor.SetHueFraction(slot.ComputeChannel(tempColor.GetHueFraction(), masterAlpha, 0));
                        tempColor.SetSaturationFraction(slot.MixChannel1(tempColor.GetSaturationFraction(), masterAlpha));
                        tempColor.SetValueFraction(slot.MixChannel2(tempColor.GetValueFraction(), masterAlpha));
                        break;
                }
            }
            // col is replaced only after the whole loop, so GetOutputColor never returns a
            // half-mixed colour.
            col = tempColor;
        }
        /// <summary>
        /// The attribute that this stack is to determine the colour of
        /// </summary>
        public int ColourAttribId {
            get {
                return colAttribId;
            }
        }
        /// <summary>
        /// Intensity of colour output that should be passed. Set it to percent on for cue or chase
        /// </summary>
        public float MasterAlpha {
            get {
                return masterAlpha;
            }
            set {
                masterAlpha = value;
            }
        }
        /// <summary>
        /// Generates a new stack of colour slots that fades from one stack to another based on alpha values that are passed,
        /// good for tracking where a fader is in a cue
        /// </summary>
        /// <param name="top">Stack that should fade in. Can be null if fading from an empty cue</param>
        /// <param name="bottom">Stack that should fade out. Can be null if fading to an empty cue</param>
        /// <param name="progressData">software-determined values for what the position of specific colour space tracks is</param>
        public static ColourStack LayerStacks(ColourStack top, ColourStack bottom, FadeTransition[] progressData) {
            ColourMixer still = null;
            if (top != null) {
                foreach(ColourMixer s in top) {
                    if (s != null) {
                        still = s;
                        break;
                    }
                }
            }
            if (still == null && bottom != null) {
                foreach (ColourMixer s in bottom) {
                    if (s != null) {
                        still = s;
                        break;
                    }
                }
            }
            // With no non-null slot in either stack, the result is null rather than an empty
            // stack.
            if (still == null) {
                return null;
            }

            var alphaArea = 1f;
            var betaArea = 1f;
            var gammaArea = 1f;

            var alphaFound = false;
            var betaFound = false;
            var gammaFound = false;
            foreach (var pd in progressData) {
                // Because of the else-if chain, a FixtureId that matches channel 0 is never
                // checked against channels 1 or 2.
                if (pd.FixtureId == still.ChannelIndex0()) {
                    alphaArea = pd.BlendAmount;
                    alphaFound = true;
                }else if (pd.FixtureId == still.ChannelIndex1()) {
                    betaArea = pd.BlendAmount;
                    betaFound = true;
                }else if (pd.FixtureId == still.ChannelIndex2()) {
                    gammaArea = pd.BlendAmount;
                    gammaFound = true;
                }

                if (alphaFound && betaFound && gammaFound) {
                    break;
                }
            }

            return LayerStacks(top, bottom, alphaArea, betaArea, gammaArea);


        }
        /// <summary>
        /// Generates a new stack of colour slots that fades from one stack to another based on alpha values that are passed,
        /// good for tracking where a fader is in a cue
        /// </summary>
        /// <param name="top">Stack that should fade in. Can be null if fading from an empty cue</param>
        /// <param name="bottom">Stack that should fade out. Can be null if fading to an empty cue</param>
        /// <param name="alpha1">software-determined values for what the position of specific colour space tracks is</param>
        public static ColourStack LayerStacks(ColourStack top, ColourStack bottom, float alpha1, float alpha2, float alpha3) {
            if (top == null && bottom == null) {
                return null;
            }
            // Layering two different colour attributes is refused with an exception instead of
            // being merged.
            if (top != null && bottom != null && top.ColourAttribId != bottom.ColourAttribId) {
                throw new LightingException("programmer problem, mismatched colour attribute id tracking does not happen through this function");
            }
            ColourStack output = new ColourStack(top != null ? top.ColourAttribId : bottom.ColourAttribId);
            if (top != null) {
                foreach (ColourMixer seq in top) {
                    // Slots are not checked for null here, so a null slot in top makes ScaleEach
                    // throw.
                    output.Add(seq.ScaleEach(alpha1, alpha2, alpha3));
                }
            }
            if (bottom != null) {
                foreach (ColourMixer seq in bottom) {
                    output.Add(seq.Clone());
                }
            }
            return output;
        }

    }
}

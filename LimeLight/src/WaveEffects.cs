/*
 * Turns an element's stage, tier and rank positions along a run of totalPixel into three scale
 * fractions, using one of many waveform shapes. ApplyEffectMode is the entry point: it records
 * which fractions still hold ScaleSettings.FallbackValue, dispatches on the EffectMode to one
 * shape method, and then multiplies the open fractions by the shape weights or the project zoom.
 * Shape methods write a fraction only while it still holds FallbackValue, so values the caller set
 * beforehand are kept. Some shapes set IsEnabled, IsVisible or IsLocked to show they already
 * applied their own scaling, which blocks the later multiplication for that fraction. TriangleRamp
 * is the shared rise-then-fall helper used by several shapes.
 */
using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// This class is purely for organizational purposes. It's a collection 
/// of waveform math solutions where the stage, tier and rank positions are
/// input, and the three scale fractions are output.
/// </summary>
public sealed class WaveEffects
{
    /// <summary>
    /// Runs the chosen effect and then scales every value that was still
    /// open before the effect ran and that the effect did not claim.
    /// </summary>
    /// <param name="direction">effect to apply</param>
    /// <param name="theParams">shape settings holding weights, offsets and steps</param>
    /// <param name="theXyz"></param>
    /// <param name="totalPixel"></param>
    public static void ApplyEffectMode( EffectMode direction, ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // remember which values were left open
        bool isFirstOpen = theXyz.GetFractionOne() == ScaleSettings.FallbackValue;
        bool isSecondOpen = theXyz.GetFractionTwo() == ScaleSettings.FallbackValue;
        bool isThirdOpen = theXyz.GetFractionThree() == ScaleSettings.FallbackValue;

        // The open flags must be read before the switch, because the shapes fill open fractions;
        // after that, the FallbackValue test can no longer tell which fractions the caller left
        // open.
        switch( direction )
        {
            // Open fractions become 0 here, so the scaling that follows leaves them at 0.
            case EffectMode.None:
                if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue ) theXyz.SetFractionOne( 0f );
                if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue ) theXyz.SetFractionTwo( 0f );
                if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue ) theXyz.SetFractionThree( 0f );
                break;
            case EffectMode.Steps:
                ApplyStepShape( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.Sine:
                SetSineWave( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.LogarithmicFadeOffset:
                SetLogarithmicFadeOffset( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.HalfSine:
                SetHalfSine( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.CenteredSine:
                SetCenteredSine( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.ThresholdRamp:
                SetThresholdRamp( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.TriangleSine:
                SetTriangleSine( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.SquaredSine:
                SetSquaredSine( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.ArctanWave:
                SetArctanWave( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.SineCosineProduct:
                SetSineCosineProduct( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.Log10Mirror:
                SetLog10Mirror( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.LogarithmicFade:
                SetLogarithmicFade( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.LogSymmetric:
                SetLogSymmetric( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.CosineSineMix:
                SetCosineSineMix( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.CosineProduct:
                SetCosineProduct( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.DoubleCosine:
                SetDoubleCosine( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.SquaredSineOffset:
                SetSquaredSineOffset( theParams, ref theXyz, totalPixel );
                break;
            case EffectMode.TriangleOffset:
                SetTriangleOffset( theParams, ref theXyz, totalPixel );
                break;
            // Only this case reads the anchor's curve list; the other shapes are computed from the
            // positions and the shape settings alone.
            case EffectMode.Shape:
                SampleShapeLevels( theParams, ref theXyz, totalPixel );
                break;
        }

        // IsEnabled guards fraction one (first weight), IsVisible guards fraction two (second
        // weight) and IsLocked guards fraction three (zoom). A flag that is already true, whether
        // set by the shape or on entry, skips the multiplication. For example, SetSineWave sets
        // all three flags because it weights its own output, while SetHalfSine sets none, so its
        // sine in fraction one is multiplied by the first weight here.
        if( !theXyz.IsEnabled && isFirstOpen )
        {
            theXyz.SetFractionOne( theXyz.GetFractionOne() * theParams.GetFirstWeight() );
        }

        if( !theXyz.IsVisible && isSecondOpen )
        {
            theXyz.SetFractionTwo( theXyz.GetFractionTwo() * theParams.GetSecondWeight() );
        }

        if( !theXyz.IsLocked && isThirdOpen )
        {
            // The zoom factor comes from the active project, so fraction three depends on shared
            // application state and not only on theParams.
            theXyz.SetFractionThree( theXyz.GetFractionThree() * AppController.ActiveProject().GetZoomLevel() );
        }
    }
    /// <summary>
    /// Samples the anchor's curves, one curve per equal share of the pixels.
    /// </summary>
    public static void SampleShapeLevels( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // The flags are set before the early return. When there are no curves, nothing is written,
        // the open fractions keep FallbackValue, and ApplyEffectMode still skips its scaling.
        theXyz.IsEnabled = true;
        theXyz.IsVisible = true;
        theXyz.IsLocked = true;

        // safety
        if( theParams.Anchor == null || theParams.Anchor.ShapeLinks == null || theParams.Anchor.ShapeLinks.Count == 0 ) return;

        ArrayList curves = theParams.Anchor.ShapeLinks;
        // This is integer division: with a totalPixel of 100 and 3 curves, each curve covers 33
        // positions. totalPixel must be at least the curve count, or pixelsPerCurve is 0 and the
        // divisions below throw.
        int pixelsPerCurve = totalPixel / curves.Count;
        // A stage of 0 is read as position pixelsPerCurve, so with 3 curves it selects curve 1;
        // with one curve the clamp gives curve 0. Positions past the last full share are clamped
        // to the last curve: with 33 per curve, stage 99 gives 3, which is clamped to 2.
        int position = theXyz.Stage == 0 ? pixelsPerCurve : theXyz.Stage;
        int curveIndex = Math.Min( position / pixelsPerCurve, curves.Count - 1 );

        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            BezierCurve curveX = (BezierCurve)curves[ curveIndex ];
            // The curve parameter is the stage's offset inside its share, divided by the share
            // width, so it lies in 0 to just under 1. For example, stage 40 with 33 per curve
            // gives 7 / 33, about 0.21.
            PointF point = curveX.EvaluateNormalized( (float)theXyz.Stage % (float)pixelsPerCurve / pixelsPerCurve, true );
            float valX = point.X;
            // A coordinate in 0..1 is centred to -0.5..0.5 and then scaled by twice the first
            // weight, so it ends in -weight..weight; X = 0.75 with weight 1 gives 0.5.
            valX -= 0.5f;
            valX *= theParams.GetFirstWeight() * 2f;
            theXyz.SetFractionOne( valX );
        }

        // Fraction two picks its curve from the tier in the same way but reads the Y coordinate.
        // Fraction three is never written here, and IsLocked stops the zoom scaling, so it keeps
        // its incoming value.
        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            position = theXyz.Tier == 0 ? pixelsPerCurve : theXyz.Tier;
            curveIndex = Math.Min( position / pixelsPerCurve, curves.Count - 1 );
            BezierCurve curveY = (BezierCurve)curves[ curveIndex ];
            float valY = curveY.EvaluateNormalized( (float)theXyz.Tier % (float)pixelsPerCurve / pixelsPerCurve, true ).Y;
            valY -= 0.5f;
            valY *= theParams.GetSecondWeight() * 2f;
            theXyz.SetFractionTwo( valY );
        }
    }
    /// <summary>
    /// No flags are set, so all three results are scaled afterwards. TriangleRamp with height 1
    /// runs from 0 up to 2 at the midpoint, so fractions one and two go from -1 to 1 and back;
    /// fraction three peaks at twice OffsetX.
    /// </summary>
    public static void SetTriangleOffset( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            theXyz.SetFractionOne( (float)( TriangleRamp( theXyz.Stage, totalPixel, 1.0 ) - 1.0 ) );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            theXyz.SetFractionTwo( (float)( TriangleRamp( theXyz.Tier, totalPixel, 1.0 ) - 1.0 ) );
        }

        if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
        {
            theXyz.SetFractionThree( (float)TriangleRamp( theXyz.Rank, totalPixel, theParams.GetOffsetX() ) );
        }
    }
    /// <summary>
    /// Square waveform drawn with steps that users may edit.
    /// </summary>
    public static void ApplyStepShape( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // The shape's own editable steps supply the routes.
        InterpolateSteps( theParams, ref theXyz, totalPixel, theParams.GetSteps() );
    }
    /// <summary>
    /// Steps are treated as a cycle spread evenly over totalPixel, and the rank chooses the current
    /// step. All three flags are set first because every value written here is already weighted or
    /// meant as final, so ApplyEffectMode scales nothing.
    /// </summary>
    public static void InterpolateSteps( ShapeSettings theParams, 
                    ref ScaleSettings theXyz, int totalPixel,
                    LimeLight.LLShapeGen.ShapeStep[] routes )
    {
        theXyz.IsLocked = true;
        theXyz.IsVisible = true;
        theXyz.IsEnabled = true;

        // safety
        if( routes == null || routes.Length == 0 ) return;

        // Rank must lie in 0..totalPixel-1. A ratio of 1 would make currentRouteIndex equal
        // routes.Length and the indexing below would throw.
        float ratio = (float)theXyz.Rank / (float)totalPixel;

        // Worked case: with 4 routes, a totalPixel of 100 and a rank of 30, the ratio is 0.3 and
        // the index is 1. The step spans 0.25 to 0.5, so ratioToNextPoint = (0.3 - 0.25) / 0.25 =
        // 0.2.
        int currentRouteIndex = (int)(ratio * routes.Length);
        float currentRouteStepWidth = (float) currentRouteIndex / (float)routes.Length;
        float nextRouteStepWidth = (float)( currentRouteIndex + 1 ) / (float)routes.Length;
        // between 0 - 1, if this equals 0 the value is the current step, if 1 the value will be the last index
        float ratioToNextPoint =
            ((ratio) - currentRouteStepWidth) /
            (nextRouteStepWidth - currentRouteStepWidth);

        // The previous step wraps to the last route when at index 0, so the first step blends in
        // from the final one.
        int lastStepIndex = currentRouteIndex - 1;
        if( lastStepIndex < 0 ) lastStepIndex = routes.Length - 1;

        // the end point and the current point are compared, all values - even Z - make the
        // transition from one value to the next.

        LimeLight.LLShapeGen.ShapeStep currentStep = routes[ currentRouteIndex ];

        // The weighted Z levels of the previous and current steps are compared below. Whether Z
        // rises, falls or stays equal decides which action applies.
        float currentLevelZ = currentStep.levelZ * theParams.GetFirstWeight();
        LimeLight.LLShapeGen.ShapeStep lastStep = routes[ lastStepIndex ];
        float lastLastLevelZ = lastStep.levelZ * theParams.GetFirstWeight();

        // ColourFade blends all three fractions toward the current step, whether Z rises or falls,
        // and then returns so the direction-based actions below cannot overwrite it.
        if( theParams.EnterAction == LimeLight.LLShapeGen.__Action.ColourFade )
        {
            float colourRatio;
            // theParams.Rank is the share of the step spent fading. With a Rank of 0.5,
            // ratioToNextPoint 0.2 gives 0.4, and 0.6 gives 1.2, which is clamped to 1, so the
            // fade finishes halfway through the step. A Rank of 0 or less jumps straight to the
            // current step.
            if( theParams.Rank > 0.0f )
            {
                colourRatio = ratioToNextPoint / theParams.Rank; // divide if > 0
                if( colourRatio > 1.0f ) colourRatio = 1;
            }
            else 
            { // do not divide if 0
                colourRatio = 1.0f;
            }

            // x
            float valX;
            // X is treated as circular in 0..1. Levels within 0.5 of each other are blended
            // linearly, and levels further apart take the short way through the 0/1 wrap.
            if( Math.Abs( currentStep.levelX - lastStep.levelX ) <= .5f )
            { // transition between values of same side
                valX =
                   colourRatio * (currentStep.levelX * theParams.GetFirstWeight()) +
                    ((1.0f - colourRatio) * (lastStep.levelX * theParams.GetFirstWeight()));
            }
            else
            { // transition between values of opposite sides
                // Example with weight 1: last 0.9 and current 0.1 give 0.9 + 0.2 × ratio, so a
                // ratio of 0.75 reaches 1.05, which wraps to 0.05.
                if( lastStep.levelX > currentStep.levelX )
                { // going from high value to low value
                    valX = (lastStep.levelX) +
                    (1.0f - lastStep.levelX + currentStep.levelX ) *
                    theParams.GetFirstWeight() * colourRatio;
                }
                else
                { // going from low value to high value
                    // Example with weight 1: last 0.1 and current 0.9 give 0.1 - 0.2 × ratio, so a
                    // ratio of 1 reaches -0.1, which wraps to 0.9.
                    valX = (lastStep.levelX) -
             (1.0f - currentStep.levelX + lastStep.levelX ) *
                    theParams.GetFirstWeight() * colourRatio;
                }

                // if it's overflowing, bring it to 0 - 1
                if( valX < 0f ) valX += 1.0f;
                else if( valX > 1.0f ) valX -= 1.0f;
            }

            theXyz.SetFractionOne( valX );
            // Y has no wraparound and is always blended linearly with the weighted levels.
            theXyz.SetFractionTwo(
               colourRatio * (currentStep.levelY * theParams.GetFirstWeight()) +
                ((1.0f - colourRatio) * (lastStep.levelY * theParams.GetFirstWeight())) );

            // Z follows same transition as the color.
            theXyz.SetFractionThree(
                colourRatio * (currentStep.levelZ * theParams.GetFirstWeight()) +
                ((1.0f - colourRatio) * (lastStep.levelZ * theParams.GetFirstWeight())) );
            return;
        }

        // A rising Z uses EnterAction and a falling Z uses LeaveAction. Snap writes the current
        // step outright. Ramp writes only Z, so X and Y keep their incoming values, and the flags
        // set above stop them from being scaled. Any other action writes nothing.
        if( lastLastLevelZ < currentLevelZ )
        {
            switch( theParams.EnterAction )
            {
                case LimeLight.LLShapeGen.__Action.Snap:
                {
                    theXyz.SetFractionOne( currentStep.levelX );
                    theXyz.SetFractionTwo( currentStep.levelY );
                    theXyz.SetFractionThree( currentLevelZ );
                    break;
                }
                case LimeLight.LLShapeGen.__Action.Ramp:
                {
                    // Linear blend of Z across the step: with a ratio of 0.2, a previous Z of 0.2
                    // and a current Z of 0.8, the result is 0.2 × 0.8 + 0.8 × 0.2 = 0.32.
                    theXyz.SetFractionThree( ratioToNextPoint * currentLevelZ + ( 1.0f - ratioToNextPoint ) * lastLastLevelZ );
                    break;
                }
            }
        }
        else if( lastLastLevelZ > currentLevelZ )
        {
            switch( theParams.LeaveAction )
            {
                case LimeLight.LLShapeGen.__Action.Snap:
                {
                    theXyz.SetFractionOne( currentStep.levelX );
                    theXyz.SetFractionTwo( currentStep.levelY );
                    theXyz.SetFractionThree( currentLevelZ );
                    break;
                }
                case LimeLight.LLShapeGen.__Action.Ramp:
                {
                    theXyz.SetFractionThree( ratioToNextPoint * currentLevelZ + ( 1.0f - ratioToNextPoint ) * lastLastLevelZ );
                    break;
                }
            }
        }
        else
        { // same Z
            // With no change in Z, neither action applies and the current step is written
            // directly.
            theXyz.SetFractionOne( currentStep.levelX );
            theXyz.SetFractionTwo( currentStep.levelY );
            theXyz.SetFractionThree( currentLevelZ );
        }
    }
    /// <summary>
    /// All three flags are set because X and Y are weighted here and Z is already mapped to 0..1,
    /// so ApplyEffectMode must not scale them again.
    /// </summary>
    public static void SetSineWave( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        theXyz.IsEnabled = true;
        theXyz.IsVisible = true;
        theXyz.IsLocked = true;

        float val;
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            // The angle completes one turn across totalPixel, and OffsetX sets the number of
            // cycles. With stage 25, a totalPixel of 100 and OffsetX 1, the angle is π/2, so X
            // equals the first weight.
            double angleX = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            val = (float)Math.Sin( angleX * theParams.GetOffsetX() );
            val *= theParams.GetFirstWeight();
            theXyz.SetFractionOne( val );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            val = (float)Math.Cos( angleY * theParams.GetOffsetY() );
            val *= theParams.GetSecondWeight();
            theXyz.SetFractionTwo( val );
        }

        if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
        {
            double angleZ = 2.0 * Math.PI * ( (double)theXyz.Rank / (double)totalPixel );
            // Scale sets the number of Z cycles. The sine is mapped from -1..1 to 0..1, so a sine
            // of -1 gives 0 and a sine of 1 gives 1.
            val = (float)Math.Sin( angleZ * theParams.GetScale() );
            val *= 0.5f;
            val += 0.5f;
            theXyz.SetFractionThree( val );
        }
    }
    /// <summary>
    /// Each value here is (sin + 1) / 2 - 0.5, which equals half the sine, so X and Y lie in
    /// -0.5..0.5. No flags are set, so ApplyEffectMode applies the weights and zoom afterwards.
    /// </summary>
    public static void SetCenteredSine( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            double angleX = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            float valX = (float)( ( Math.Sin( angleX * theParams.GetOffsetX() ) + 1.0 ) / 2.0 ) - 0.5f;
            theXyz.SetFractionOne( valX );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            float valY = (float)( ( Math.Sin( angleY * theParams.GetOffsetY() ) + 1.0 ) / 2.0 ) - 0.5f;
            theXyz.SetFractionTwo( valY );
        }

        if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
        {
            double angleZ = 2.0 * Math.PI * ( (double)theXyz.Rank / (double)totalPixel );
            // Z reuses OffsetX for its frequency, and its extra halving narrows the range to
            // -0.25..0.25.
            float valZ = (float)( ( Math.Sin( angleZ * theParams.GetOffsetX() ) + 1.0 ) / 2.0 ) - 0.5f;
            valZ *= 0.5f;
            theXyz.SetFractionThree( valZ );
        }
    }
    /// <summary>
    /// X is a cosine scaled to -0.25..0.25. Y adds two sines and is scaled by 0.25, so it lies in
    /// -0.5..0.5. No flags are set, so both are weighted afterwards.
    /// </summary>
    public static void SetDoubleCosine( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        double valX = 0.0;
        double valY = 0.0;
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            double angleX = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            angleX *= theParams.GetOffsetX();
            valX = Math.Cos( angleX * theParams.GetOffsetX() );
            valX *= 0.25;
            theXyz.SetFractionOne( (float)valX );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            angleY *= theParams.GetOffsetY();
            // valX is reused here as an intermediate cosine of the tier angle, which then feeds
            // the second sine term.
            valX = Math.Cos( angleY * theParams.GetOffsetX() );
            valY = Math.Sin( angleY * theParams.GetScale() ) + Math.Sin( valX * theParams.GetScale() );
            valY *= 0.25;
            theXyz.SetFractionTwo( (float)valY );
        }
    }
    public static void SetCosineProduct( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        double valX = 0.0;
        double valY = 0.0;
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            double angleX = 2.0 * Math.PI * theXyz.Stage / totalPixel;
            angleX *= theParams.GetOffsetX();
            // This includes a factor of cos(1 / Stage), taken as 1 at stage 0, where 1 / Stage has
            // no value.
            valX = ( theXyz.Stage == 0 ? 1.0 : Math.Cos( 1.0 / theXyz.Stage ) ) * Math.Cos( angleX );
            theXyz.SetFractionOne( (float)valX );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * theXyz.Tier / totalPixel;
            angleY *= theParams.GetOffsetY();
            valY = Math.Sin( valY * theParams.GetScale() ) * Math.Sin( angleY );
            theXyz.SetFractionTwo( (float)valY );
        }
    }
    /// <summary>
    /// Only IsEnabled is set: fraction one is already shaped by the first weight through
    /// TriangleRamp, but fraction two is still multiplied by the second weight afterwards.
    /// </summary>
    public static void SetCosineSineMix( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        float mix = 0f;
        theXyz.IsEnabled = true;

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            angleY *= theParams.GetOffsetX();
            // The triangle ramp of the stage, not the tier, is used as an angle in radians. Its
            // height is the first weight, so it peaks at twice that weight.
            mix = (float)( Math.Cos( TriangleRamp( theXyz.Stage, totalPixel, theParams.GetFirstWeight() ) ) * Math.Cos( angleY ) );
            // The angle is scaled a second time, by OffsetY, after the mix is taken, so the outer
            // sine runs at the combined OffsetX × OffsetY rate.
            angleY *= theParams.GetOffsetY();
            theXyz.SetFractionTwo( (float)( Math.Sin( mix * theParams.GetScale() ) * Math.Sin( angleY ) ) );
        }

        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            double angleX = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            angleX *= theParams.GetOffsetX();
            // mix is recomputed from the stage angle here, so this block does not depend on
            // whether fraction two was open.
            mix = (float)( Math.Cos( TriangleRamp( theXyz.Stage, totalPixel, theParams.GetFirstWeight() ) ) * Math.Cos( angleX ) );
            theXyz.SetFractionOne( mix );
        }
    }
    /// <summary>
    /// Logarithmic rise up to the fade width, after which the values drop out.
    /// </summary>
    public static void SetLogarithmicFade( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // Only IsLocked is set, so the ±1 written to fraction three escapes the zoom scaling while
        // fractions one and two are weighted afterwards.
        theXyz.IsLocked = true;

        // An OffsetX of exactly 1 selects the natural log; any other value is used times 10 as the
        // base, so 0.5 gives base 5.
        double truncatedBase = theParams.GetOffsetX() == 1f ? Math.E : theParams.GetOffsetX() * 10f;

        // With a totalPixel of 200 and an OffsetY of 0.25, the fade width is 150. An OffsetY of 1
        // gives 0, which is replaced by the full run so that every position falls in the rising
        // part.
        float squareFadeWidth = totalPixel * ( 1f - theParams.GetOffsetY() );
        if( squareFadeWidth == 0f ) squareFadeWidth = totalPixel;

        if( theXyz.Stage < squareFadeWidth )
        {
            if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
            {
                // The log of the position is divided by the log of totalPixel and then halved, so
                // the value reaches 0.5 at the end of the run. With a totalPixel of 100 and a
                // stage of 10, the ratio is 0.5 and the result is 0.25.
                double max = Math.Log( (double)totalPixel, truncatedBase );
                double maxReciprocal = 1.0 / max;
                maxReciprocal *= 0.5;
                theXyz.SetFractionOne( (float)( Math.Log( (double)theXyz.Stage, truncatedBase ) * maxReciprocal ) );
            }

            if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
            {
                double max = Math.Log( (double)totalPixel, truncatedBase );
                double maxReciprocal = 1.0 / max;
                maxReciprocal *= 0.5;
                theXyz.SetFractionTwo( (float)( Math.Log( (double)theXyz.Tier, truncatedBase ) * maxReciprocal ) );
            }

            if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
            {
                theXyz.SetFractionThree( 1f );
            }
        }
        else
        {
            // Past the fade width, open X and Y become 0 and Z becomes -1.
            if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue ) theXyz.SetFractionOne( 0f );
            if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue ) theXyz.SetFractionTwo( 0f );
            if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue ) theXyz.SetFractionThree( -1f );
        }
    }
    /// <summary>
    /// Same as the logarithmic fade, with the scale taken off the maximum.
    /// </summary>
    public static void SetLogarithmicFadeOffset( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // The steps match SetLogarithmicFade except that Scale is subtracted from the log maximum,
        // which makes the values grow faster. With base e, a totalPixel of 100 (log about 4.61)
        // and a Scale of 1, the end of the run gives 4.61 / 3.61 × 0.5, about 0.64.
        theXyz.IsLocked = true;

        double truncatedBase = theParams.GetOffsetX() == 1f ? Math.E : theParams.GetOffsetX() * 10f;

        float squareFadeWidth = totalPixel * ( 1f - theParams.GetOffsetY() );
        if( squareFadeWidth == 0f ) squareFadeWidth = totalPixel;

        if( theXyz.Stage < squareFadeWidth )
        {
            if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
            {
                double max = Math.Log( (double)totalPixel, truncatedBase );
                max -= theParams.GetScale();
                double maxReciprocal = 1.0 / max;
                maxReciprocal *= 0.5;
                theXyz.SetFractionOne( (float)( Math.Log( (double)theXyz.Stage, truncatedBase ) * maxReciprocal ) );
            }

            if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
            {
                double max = Math.Log( (double)totalPixel, truncatedBase );
                max -= theParams.GetScale();
                double maxReciprocal = 1.0 / max;
                maxReciprocal *= 0.5;
                theXyz.SetFractionTwo( (float)( Math.Log( (double)theXyz.Tier, truncatedBase ) * maxReciprocal ) );
            }

            if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
            {
                theXyz.SetFractionThree( 1f );
            }
        }
        else
        {
            if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue ) theXyz.SetFractionOne( 0f );
            if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue ) theXyz.SetFractionTwo( 0f );
            if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue ) theXyz.SetFractionThree( -1f );
        }
    }
    /// <summary>
    /// Logarithmic rise that restarts at the half way point.
    /// </summary>
    public static void SetLogSymmetric( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // No flags are set, so all three fractions are scaled afterwards. Each position in the
        // second half has half the run subtracted, so with a totalPixel of 100, position 70 is
        // read as 20.
        double truncatedBase = theParams.GetOffsetX() == 1f ? Math.E : theParams.GetOffsetX() * 10f;

        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            double max = Math.Log( (double)totalPixel, truncatedBase );
            double maxReciprocal = 1.0 / max;
            maxReciprocal *= 2.0;
            float position = theXyz.Stage < totalPixel / 2 ? theXyz.Stage : theXyz.Stage - totalPixel / 2;
            // The log ratio is doubled and shifted down by 0.5. With a totalPixel of 100, position
            // 10 gives 0.5 × 2 - 0.5 = 0.5, and position 1 gives -0.5. totalPixel / 2 is integer
            // division, so a totalPixel of 101 folds at 50.
            theXyz.SetFractionOne( (float)( Math.Log( (double)position, truncatedBase ) * maxReciprocal ) - 0.5f );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double max = Math.Log( (double)totalPixel, truncatedBase );
            double maxReciprocal = 1.0 / max;
            maxReciprocal *= 2.0;
            float position = theXyz.Tier < totalPixel / 2 ? theXyz.Tier : theXyz.Tier - totalPixel / 2;
            theXyz.SetFractionTwo( (float)( Math.Log( (double)position, truncatedBase ) * maxReciprocal ) - 0.5f );
        }

        if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
        {
            double max = Math.Log( (double)totalPixel, truncatedBase );
            double maxReciprocal = 1.0 / max;
            maxReciprocal *= 2.0;
            float position = theXyz.Rank < totalPixel / 2 ? theXyz.Rank : theXyz.Rank - totalPixel / 2;
            theXyz.SetFractionThree( (float)( Math.Log( (double)position, truncatedBase ) * maxReciprocal ) - 0.5f );
        }
    }
    public static void SetTriangleSine( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            // IsEnabled is set only when fraction one is computed, because the triangle already
            // uses the first weight as its height. The result runs from -0.5 up to 4 × weight -
            // 0.5, so a weight of 0.25 spans -0.5..0.5.
            theXyz.IsEnabled = true;
            theXyz.SetFractionOne( (float)( TriangleRamp( theXyz.Stage, totalPixel, theParams.GetFirstWeight() ) * 2.0 ) - 0.5f );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            // Y completes two sine cycles across the run, ranges over -0.5..0.5, and is multiplied
            // by the second weight afterwards.
            theXyz.SetFractionTwo( (float)Math.Sin( 2.0 * angleY ) * 0.5f );
        }
    }
    /// <summary>
    /// Rises up to the half way point and falls back after it.
    /// </summary>
    private static double TriangleRamp( int position, int total, double height )
    {
        // The ramp rises for positions below total / 2 and falls after, then is multiplied by 4,
        // so it peaks at twice the height. With a total of 100 and a height of 1, positions 25, 50
        // and 75 give 1, 2 and 1. total / 2 is integer division, so odd totals turn at the lower
        // half.
        double ramp;
        double step = height / total;
        if( position < total / 2 )
        {
            ramp = step * position;
        }
        else
        {
            ramp = step * ( total - position );
        }
        return ramp * 4.0;
    }
    public static void SetSquaredSine( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // IsEnabled is always set here. Fraction one is already shaped by the first weight;
        // fraction two is multiplied by the second weight afterwards.
        theXyz.IsEnabled = true;

        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            theXyz.SetFractionOne( (float)( TriangleRamp( theXyz.Stage, totalPixel, theParams.GetFirstWeight() ) * 2.0 ) - 0.5f );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            angleY *= theParams.GetOffsetX();
            double wave = Math.Sin( 2.0 * angleY );
            // This makes the wave 2·sin², and subtracting 1 turns it into -cos(4·angle) in -1..1.
            // A sine of 0.5 gives 0.5 and then -0.5.
            wave *= wave * 2.0;
            wave--;
            theXyz.SetFractionTwo( (float)wave );
        }
    }
    /// <summary>
    /// No flags are set, so both fractions are weighted afterwards. Y is sin² - 0.5, which lies in
    /// -0.5..0.5. X uses OffsetY as its cycle count and ranges over -1..1. The shared angle
    /// variable is reassigned before X is computed.
    /// </summary>
    public static void SetSquaredSineOffset( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        double angle = 0.0;
        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            angle = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            angle *= theParams.GetOffsetX();
            double wave = Math.Sin( 2.0 * angle );
            wave *= wave;
            wave -= 0.5;
            theXyz.SetFractionTwo( (float)wave );
        }

        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            angle = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            angle *= theParams.GetOffsetY();
            theXyz.SetFractionOne( (float)Math.Sin( 2.0 * angle ) );
        }
    }
    /// <summary>
    /// Values stay off until the position passes a threshold given in thousandths
    /// of the total, then ramp over the full range.
    /// </summary>
    public static void SetThresholdRamp( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // The threshold is OffsetX thousandths of the run. With an OffsetX of 250 and a totalPixel
        // of 200, the threshold is 50, and stage 51 gives (51 / 200 - 0.5) × 2 = -0.49. Positions
        // at or below the threshold get -1, and the ramp reaches 1 at stage totalPixel.
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            if( theXyz.Stage > theParams.GetOffsetX() / 1000f * totalPixel )
            {
                // The three steps work in place: each step reads back the value the previous step
                // stored.
                theXyz.SetFractionOne( (float)theXyz.Stage / (float)totalPixel );
                theXyz.SetFractionOne( theXyz.GetFractionOne() - 0.5f );
                theXyz.SetFractionOne( theXyz.GetFractionOne() * 2f );
            }
            else
            {
                theXyz.SetFractionOne( -1f );
            }
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            if( theXyz.Tier > theParams.GetOffsetY() / 1000f * totalPixel )
            {
                theXyz.SetFractionTwo( (float)theXyz.Tier / (float)totalPixel );
                theXyz.SetFractionTwo( theXyz.GetFractionTwo() - 0.5f );
                theXyz.SetFractionTwo( theXyz.GetFractionTwo() * 2f );
            }
            else
            {
                theXyz.SetFractionTwo( -1f );
            }
        }

        if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
        {
            // Z is a plain switch: -1 up to Scale thousandths of the run and 1 after it, then
            // scaled by zoom, since no flag is set.
            if( theXyz.Rank > theParams.GetScale() / 1000f * totalPixel )
            {
                theXyz.SetFractionThree( 1f );
            }
            else
            {
                theXyz.SetFractionThree( -1f );
            }
        }
    }
    public static void SetArctanWave( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        // A level of -5 marks that fraction one was not computed. Then fraction two builds its own
        // level from the tier, without the -0.5 shift. Otherwise fraction two reuses the stage
        // level.
        double level = -5.0;
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            theXyz.IsEnabled = true;
            // The ramp height is twice the first weight, so the level peaks at 4 × weight - 0.5.
            // IsEnabled is set because the weight is already applied.
            level = TriangleRamp( theXyz.Stage, totalPixel, theParams.GetFirstWeight() * 2f ) - 0.5;
            theXyz.SetFractionOne( (float)level );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            if( level == -5.0 )
            {
                level = TriangleRamp( theXyz.Tier, totalPixel, theParams.GetFirstWeight() * 2f );
            }

            double wave = Math.Sin( Math.PI * level );
            wave *= theParams.GetOffsetY();
            // With a Scale of 1, atan(w / √(1 - w²)) equals asin(w), so a wave of 0.5 gives
            // (2/π)(π/6) = 1/3, and then 1/3 - 0.5 ≈ -0.17. The square root needs |wave| below 1.
            theXyz.SetFractionTwo( (float)( 2.0 / Math.PI * Math.Atan( wave * theParams.GetScale() / Math.Sqrt( -wave * wave + 1.0 ) ) ) );
            theXyz.SetFractionTwo( theXyz.GetFractionTwo() - 0.5f );
        }
    }
    public static void SetLog10Mirror( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            // In the first half, X is the base-10 log of the angle, whose range is 0..π.
            if( theXyz.Stage < totalPixel / 2 )
            {
                double angleX = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
                theXyz.SetFractionOne( (float)Math.Log10( angleX ) );
            }
            else
            {
                // In the second half, the distance from the midpoint is measured instead, so with
                // a totalPixel of 100, stage 75 gives the same value as stage 25.
                double mirrored = totalPixel / 2 - theXyz.Stage;
                double angleX = 2.0 * Math.PI * ( mirrored / totalPixel );
                theXyz.SetFractionOne( (float)Math.Log10( Math.Abs( angleX ) ) );
            }
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            if( theXyz.Tier < totalPixel / 2 )
            {
                double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
                theXyz.SetFractionTwo( (float)Math.Sin( angleY ) * 0.25f );
            }
            else
            {
                // For the second half, the negative distance makes the sine negative, so for even
                // totals Y equals 0.25 × sin(2π·tier/total) across the whole run.
                double mirrored = totalPixel / 2 - theXyz.Tier;
                double angleY = 2.0 * Math.PI * ( mirrored / totalPixel );
                theXyz.SetFractionTwo( (float)Math.Sin( angleY ) * 0.25f );
            }
        }
    }
    public static void SetSineCosineProduct( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        double angle;
        float wave;
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            angle = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            angle *= theParams.GetOffsetX();
            // sin·cos equals half of sin(2·angle), so X lies in -0.5..0.5 before it is weighted.
            wave = (float)( Math.Sin( angle ) * Math.Cos( angle ) );
            theXyz.SetFractionOne( wave );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            angle = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            angle *= theParams.GetOffsetX();
            // sin + cos lies within ±√2. The angle is then also scaled by OffsetY, and the final
            // (value + 1) × 0.5 maps the product into 0..1.
            wave = (float)( Math.Sin( angle ) + Math.Cos( angle ) );
            angle *= theParams.GetOffsetY();
            theXyz.SetFractionTwo( ( (float)( Math.Sin( wave * theParams.GetScale() ) * Math.Sin( angle ) ) + 1f ) * 0.5f );
        }
    }
    public static void SetHalfSine( ShapeSettings theParams, ref ScaleSettings theXyz, int totalPixel )
    {
        float val;
        if( theXyz.GetFractionOne() == ScaleSettings.FallbackValue )
        {
            // No flags are set, so this -1..1 sine is multiplied by the first weight afterwards. Y
            // completes two cycles and is weighted by the second weight.
            double angleX = 2.0 * Math.PI * ( (double)theXyz.Stage / (double)totalPixel );
            val = (float)Math.Sin( angleX * theParams.GetOffsetX() );
            theXyz.SetFractionOne( val );
        }

        if( theXyz.GetFractionTwo() == ScaleSettings.FallbackValue )
        {
            double angleY = 2.0 * Math.PI * ( (double)theXyz.Tier / (double)totalPixel );
            val = (float)Math.Sin( angleY * 2.0 );
            theXyz.SetFractionTwo( val );
        }

        if( theXyz.GetFractionThree() == ScaleSettings.FallbackValue )
        {
            // Z is 0, so the zoom scaling that follows leaves it at 0.
            theXyz.SetFractionThree( 0f );
        }
    }
}

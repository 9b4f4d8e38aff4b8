using System;
using LimeLight.LLOutputManager;

/// <summary>
/// The course of one fade between two positions and levels
/// </summary>
public struct FadeTransition
{
	public Span StartPoint;
	public Span EndPoint;
	public float StartLevel;
	public float EndLevel;
	public long DurationTicks;
	public int FixtureId;
	public float MinLevel;
	public float ElapsedTime;
	public FadeMode Mode;
	public bool Active;
	public FadeCurve Curve;
	public Span StepPoint;
	public float LevelDelta;
	public Span CurrentPosition;
	public float CurrentLevel;
	public float BlendStart;
	public float BlendAmount;
	public long FadeTicks;
	public long TotalSteps;
	public long FadeSteps;
	public Span StepVector;
	public float LevelStep;
	public float ProgressStep;
	public float FadeStep;

	/// <summary>
	/// Which way to go from start to end for the given curve
	/// </summary>
	public static FadeDirection GetDirection(float start, float end, FadeCurve curve)
	{
		float delta, wrappedDelta;
		return ComputeDirection(start, end, curve, out delta, out wrappedDelta);
	}

	/// <summary>
	/// Which way to go from start to end for the given curve, along with the
	/// direct and the wrapped distance
	/// </summary>
	public static FadeDirection ComputeDirection(float start, float end, FadeCurve curve, out float delta, out float wrappedDelta)
	{
		delta = end - start;
		// The wrapped distance goes the other way round a range of length 1: a delta of 0.3 gives
		// -0.7, and -0.3 gives 0.7.
		wrappedDelta = delta > 0f ? delta - 1f : delta + 1f;

		if (start == end)
			return FadeDirection.Direct;

		// A direct delta that already runs the asked way is kept; otherwise a Clockwise or
		// CounterClockwise curve wraps.
		if (curve == FadeCurve.Direct || (curve == FadeCurve.CounterClockwise && delta < 0f) || (curve == FadeCurve.Clockwise && delta > 0f))
			return FadeDirection.Direct;

		if (curve == FadeCurve.CounterClockwise || curve == FadeCurve.Clockwise)
			return FadeDirection.Wrapped;

		// For other curves Shortest takes the smaller distance and any other curve takes the
		// larger one; on a tie of 0.5 Shortest wraps.
		if (Math.Abs(delta) < Math.Abs(wrappedDelta))
		{
			if (curve != FadeCurve.Shortest)
				return FadeDirection.Wrapped;
			return FadeDirection.Direct;
		}

		if (curve != FadeCurve.Shortest)
			return FadeDirection.Direct;
		return FadeDirection.Wrapped;
	}

	/// <summary>
	/// The distance to travel from start to end
	/// </summary>
	private Span GetPath()
	{
		// Only the start position wraps; the length always changes directly.
		float lengthDelta = EndPoint.GetLength() - StartPoint.GetLength();
		float delta, wrappedDelta;

		if (ComputeDirection(StartPoint.Start, EndPoint.Start, Curve, out delta, out wrappedDelta) == FadeDirection.Direct)
			return new Span(delta, lengthDelta);

		return new Span(wrappedDelta, lengthDelta);
	}

	/// <summary>
	/// Begin the fade, with the given number of ticks per step
	/// </summary>
	public void Start(int interval)
	{
		AppController.LogMessage(LimeLight.LogDetail.Debug, this, "Fade starting");

		CurrentPosition = StartPoint;
		CurrentLevel = StartLevel;
		BlendStart = 0f;
		BlendAmount = 0f;
		StepPoint = GetPath();
		LevelDelta = EndLevel - StartLevel;

		// Snap sets ElapsedTime to MinLevel, so FadeTicks is 0 and the whole change happens in one
		// step.
		if (Mode == FadeMode.Snap || ElapsedTime < MinLevel)
			ElapsedTime = MinLevel;

		// A fraction of 0.5 over 1000 ticks gives 500 fade ticks; with an interval of 20 that is
		// 25 steps.
		FadeTicks = (long)((double)(ElapsedTime - MinLevel) * (double)DurationTicks);

		if (FadeTicks > 0L)
		{
			// If FadeTicks is below interval, FadeSteps is held at 1 so the whole change happens
			// in one step.
			FadeSteps = Math.Max(1L, FadeTicks / interval);
			StepVector = new Span(StepPoint.Start / FadeSteps, StepPoint.GetLength() / FadeSteps);
			LevelStep = LevelDelta / FadeSteps;
			FadeStep = 1f / FadeSteps;
		}
		else
		{
			FadeSteps = 1L;
			StepVector = StepPoint;
			LevelStep = LevelDelta;
			FadeStep = 1f;
		}

		if (DurationTicks > 0L)
		{
			// An interval larger than DurationTicks makes TotalSteps 1, so progress completes in one step.
			TotalSteps = Math.Max(1L, DurationTicks / interval);
			ProgressStep = 1f / TotalSteps;
		}
		else
		{
			TotalSteps = 1L;
			ProgressStep = 1f;
		}

		AppController.LogMessage(LimeLight.LogDetail.Debug, this, "Fade started");
	}

	/// <summary>
	/// Recalculate the steps, keeping the progress made so far
	/// </summary>
	public void Recalculate(int interval)
	{
		StepPoint = GetPath();
		LevelDelta = EndLevel - StartLevel;

		if (ElapsedTime < MinLevel)
			ElapsedTime = MinLevel;

		FadeTicks = (long)((double)(ElapsedTime - MinLevel) * (double)DurationTicks);

		if (FadeTicks > 0L)
		{
			FadeSteps = Math.Max(1L, FadeTicks / interval);
			StepVector = new Span(StepPoint.Start / FadeSteps, StepPoint.GetLength() / FadeSteps);
			LevelStep = LevelDelta / FadeSteps;
			FadeStep = 1f / FadeSteps;
		}
		else
		{
			FadeSteps = 1L;
			StepVector = StepPoint;
			LevelStep = LevelDelta;
			FadeStep = 1f;
		}

		if (DurationTicks > 0L)
		{
			TotalSteps = Math.Max(1L, DurationTicks / interval);
			ProgressStep = 1f / TotalSteps;
		}
		else
		{
			TotalSteps = 1L;
			ProgressStep = 1f;
		}

		// The current position and level are blended from BlendAmount, so progress made so far
		// stays in place.
		float remaining = 1f - BlendAmount;
		CurrentPosition = new Span(remaining * StartPoint.Start + BlendAmount * EndPoint.Start,
			remaining * StartPoint.GetLength() + BlendAmount * EndPoint.GetLength());
		CurrentLevel = remaining * StartLevel + BlendAmount * EndLevel;
	}

	/// <summary>
	/// Change where the fade starts from
	/// </summary>
	public void SetStart(Span point, float level, long step)
	{
		StartPoint = point;
		StartLevel = level;
		UpdateSteps(step);
	}

	/// <summary>
	/// Change where the fade ends
	/// </summary>
	public void SetEnd(Span point, float level, long step)
	{
		EndPoint = point;
		EndLevel = level;
		UpdateSteps(step);
	}

	/// <summary>
	/// Spread the remaining distance over the remaining steps
	/// </summary>
	private void UpdateSteps(long step)
	{
		StepPoint = GetPath();
		LevelDelta = EndLevel - StartLevel;

		// Steps already taken are subtracted; when none remain, the old step sizes stay.
		float remaining = FadeSteps - step;
		if (remaining > 0f)
		{
			StepVector.Start = StepPoint.Start / remaining;
			StepVector.SetLength(StepPoint.GetLength() / remaining);
			LevelStep = LevelDelta / remaining;
		}
	}

	public override string ToString()
	{
		Channel channel = AppController.ActiveProject().GetChannelAttribute(FixtureId);
		string name;

		if (channel != null)
			name = "Fixture " + channel.GetTarget().FixtureId.ToString() + " " + channel.GetTitle();
		else
			name = "(no channel)";

		return name + " [" + StartPoint.ToString() + " @ " + StartLevel.ToString() + " -> " + EndPoint.ToString() + " @ " + EndLevel.ToString() + "]";
	}

	/// <summary>
	/// Whether the fade runs backwards
	/// </summary>
	public bool IsReversed()
	{
		if (!Active)
			return false;

		// A falling level counts as reversed before the positions are compared.
		if (EndLevel < StartLevel)
			return true;

		if (EndPoint.GetEnd() >= StartPoint.GetEnd())
			return false;

		return true;
	}
}

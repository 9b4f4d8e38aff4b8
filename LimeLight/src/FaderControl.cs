using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Vertical fader with a meter and up/down buttons. Left-press on the down button fades the meter's
/// blend factor in, its release fades it out, and a right-press toggles mute; listeners hear about
/// it through the Add/Remove handler pairs.
/// </summary>
public class FaderControl : UserControl
{
	private delegate void SetLevelDelegate( float b );
	private EventHandler startedHandlers;
	private EventHandler stoppedHandlers;
	private EventHandler stateChangedHandlers;
	private EventHandler resetHandlers;
	private EventHandler fadedHandlers;
	private EventHandler completedHandlers;
	private MouseEventHandler mouseMovedHandlers;
	private bool inputLocked = false;
	public float Level;
	protected System.Windows.Forms.Timer AnimationTimer;
	private int fadeInTime;
	private int fadeOutTime;
	private float fadeStep;
	private SetLevelDelegate setLevelDelegate;
	protected bool Locked;
	protected PulseSequenceForm Theme;
	public StateIndicator Header;
	public StateChangeNotifier UpButton;
	public StateChangeNotifier DownButton;
	public bool Armed;
	protected bool IsFadingIn;
	protected bool IsMuted = false;
	protected volatile bool IsFrozen = false;
	private bool buttonsVisible = true;
	private System.ComponentModel.IContainer components = null;
	protected VerticalScrollBar Meter;
	public FaderControl(  ) {
		InitializeComponent(  );
		setLevelDelegate = new SetLevelDelegate( ApplyLevel );
		Meter.SetThumbColor( ButtonPainter.GetGreenColor(  ) );
		Header = new StateIndicator(  );
		UpButton = new StateChangeNotifier(  );
		DownButton = new StateChangeNotifier(  );
		SuspendLayout(  );
		Controls.Add( Header );
		Controls.Add( UpButton );
		Controls.Add( DownButton );
		Header.SetPopupTrigger( StateIndicator.PopupTrigger.RightClick );
		UpButton.SetImageLayout( ImageLabel.ImageLayout2.ImageOnly );
		DownButton.SetImageLayout( ImageLabel.ImageLayout2.ImageOnly );
		UpButton.SetToolTipText( StringDecoder.DecryptString( -580182763 ) );
		DownButton.SetToolTipText( StringDecoder.DecryptString( -580173335 ) );
		Header.MouseDown += new System.Windows.Forms.MouseEventHandler( this.HandleHeaderMouseDown );
		Header.MouseUp += new System.Windows.Forms.MouseEventHandler( ( object b, MouseEventArgs c ) => {
			OnHeaderMouseUp( c );
			OnHeaderReleased( c );
		} );
		// Does nothing on press; fades react only to the down button.
		UpButton.MouseDown += new System.Windows.Forms.MouseEventHandler( ( object b, MouseEventArgs c ) => {
		} );
		UpButton.MouseUp += new System.Windows.Forms.MouseEventHandler( this.HandleUpButtonUp );
		DownButton.MouseDown += new System.Windows.Forms.MouseEventHandler( this.HandleDownButtonDown );
		DownButton.MouseUp += new System.Windows.Forms.MouseEventHandler( this.HandleDownButtonUp );
		ResumeLayout(  );
		AnimationTimer = new System.Windows.Forms.Timer(  );
		AnimationTimer.Tick += new System.EventHandler( this.OnAnimationTick );
		AnimationTimer.Interval = 50;
	}
	public void AddStarted( System.EventHandler b ) {
		lock( this ) {
			startedHandlers = ( System.EventHandler )System.Delegate.Combine( startedHandlers, b );
		}
	}
	public void RemoveStarted( System.EventHandler b ) {
		lock( this ) {
			startedHandlers = ( System.EventHandler )System.Delegate.Remove( startedHandlers, b );
		}
	}
	public void AddStopped( System.EventHandler b ) {
		lock( this ) {
			stoppedHandlers = ( System.EventHandler )System.Delegate.Combine( stoppedHandlers, b );
		}
	}
	public void RemoveStopped( System.EventHandler b ) {
		lock( this ) {
			stoppedHandlers = ( System.EventHandler )System.Delegate.Remove( stoppedHandlers, b );
		}
	}
	public void AddStateChanged( System.EventHandler b ) {
		lock( this ) {
			stateChangedHandlers = ( System.EventHandler )System.Delegate.Combine( stateChangedHandlers, b );
		}
	}
	public void RemoveStateChanged( System.EventHandler b ) {
		lock( this ) {
			stateChangedHandlers = ( System.EventHandler )System.Delegate.Remove( stateChangedHandlers, b );
		}
	}
	public void AddReset( System.EventHandler b ) {
		lock( this ) {
			resetHandlers = ( System.EventHandler )System.Delegate.Combine( resetHandlers, b );
		}
	}
	public void RemoveReset( System.EventHandler b ) {
		lock( this ) {
			resetHandlers = ( System.EventHandler )System.Delegate.Remove( resetHandlers, b );
		}
	}
	public void AddFaded( System.EventHandler b ) {
		lock( this ) {
			fadedHandlers = ( System.EventHandler )System.Delegate.Combine( fadedHandlers, b );
		}
	}
	public void RemoveFaded( System.EventHandler b ) {
		lock( this ) {
			fadedHandlers = ( System.EventHandler )System.Delegate.Remove( fadedHandlers, b );
		}
	}
	public void AddCompleted( System.EventHandler b ) {
		lock( this ) {
			completedHandlers = ( System.EventHandler )System.Delegate.Combine( completedHandlers, b );
		}
	}
	public void RemoveCompleted( System.EventHandler b ) {
		lock( this ) {
			completedHandlers = ( System.EventHandler )System.Delegate.Remove( completedHandlers, b );
		}
	}
	public void AddMouseMoved( MouseEventHandler b ) {
		lock( this ) {
			mouseMovedHandlers = ( MouseEventHandler )System.Delegate.Combine( mouseMovedHandlers, b );
		}
	}
	public void RemoveMouseMoved( MouseEventHandler b ) {
		lock( this ) {
			mouseMovedHandlers = ( MouseEventHandler )System.Delegate.Remove( mouseMovedHandlers, b );
		}
	}
	public System.Drawing.Color GetMeterColor(  ) {
		return Meter.GetThumbColor(  );
	}
	public void SetMeterColor( System.Drawing.Color b ) {
		Meter.SetThumbColor( b );
	}
	/// <summary>
	/// Clears the blend and the mute flag without stopping the timer or telling listeners.
	/// </summary>
	public void Silence(  ) {
		Meter.SetBlendFactor( 0F );
		IsMuted = false;
	}
	protected virtual void OnHeaderReleased( EventArgs b ) {
	}
	protected virtual void OnValueChanged( StateChangedEventArgs b ) {
	}
	protected virtual void OnHeaderMouseDown( MouseEventArgs b ) {
	}
	protected virtual void OnHeaderMouseUp( MouseEventArgs b ) {
	}
	private void HandleDownButtonUp( object b, MouseEventArgs c ) {
		if( !Locked ) {
			RequestFadeOut(  );
		}
	}
	private void HandleDownButtonDown( object b, MouseEventArgs c ) {
		if( !Locked ) {
			HandleDownButtonClick( c );
		}
	}
	private void HandleHeaderMouseDown( object b, MouseEventArgs c ) {
		OnHeaderMouseDown( c );
	}
	private void HandleUpButtonUp( object b, MouseEventArgs c ) {
	}
	public void SetFadeInTime( int b ) {
		fadeInTime = b;
	}
	public int GetFadeInTime(  ) {
		return fadeInTime;
	}
	public void SetFadeOutTime( int b ) {
		fadeOutTime = b;
	}
	public int GetFadeOutTime(  ) {
		return fadeOutTime;
	}
	private void OnAnimationTick( object b, System.EventArgs c ) {
		// Moves the blend factor by one step each tick; the checks below stop the timer once it
		// reaches 1 when rising or 0 when falling.
		Meter.SetBlendFactor( Meter.GetBlendFactor(  ) + fadeStep );
		if( ( fadeStep > 0 ) && ( Meter.GetBlendFactor(  ) >= 1F ) ) {
			AnimationTimer.Enabled = false;
		}
		else if( ( fadeStep < 0 ) && ( Meter.GetBlendFactor(  ) <= 0F ) ) {
			AnimationTimer.Enabled = false;
			// Only a finished fade-out clears IsFadingIn, so a fade-out that gets interrupted
			// still counts as faded in.
			IsFadingIn = false;
		}
		// Every tick reports a Step change, not Final, so Level is not updated during a fade.
		OnMeterValueChanged( this, new ItemEventArgs2( VerticalScrollBar.ScrollChangeKind.Step ) );
	}
	private void ComputeFadeStep( bool b ) {
		if( b ) {
			// Step per tick is the share of the full range covered in one 50 ms tick, e.g.
			// fadeInTime 1000 gives 1000/50 = 20 ticks and a step of 0.05. Callers route a zero or
			// negative time to the instant branch before this runs.
			fadeStep = ( 1F / ( ( float )fadeInTime / AnimationTimer.Interval ) );
		}
		else {
			fadeStep = ( -1F / ( ( float )fadeOutTime / AnimationTimer.Interval ) );
		}
	}
	protected void RequestFadeOut(  ) {
		if( inputLocked ) {
			return;
		}
		OnFadeOutRequested(  );
	}
	protected virtual void OnFadeOutRequested(  ) {
		// A fade-out only starts after a fade-in and never while muted; mute keeps its full blend
		// until it is toggled off.
		if( ( IsFadingIn ) && ( !IsMuted ) ) {
			// A zero or negative time jumps straight to 0 and reports Final, which keeps
			// ComputeFadeStep from dividing by a zero fade time.
			if( fadeOutTime <= 0 ) {
				AnimationTimer.Enabled = false;
				Meter.SetBlendFactor( 0F );
				IsFadingIn = false;
				OnMeterValueChanged( this, new ItemEventArgs2( VerticalScrollBar.ScrollChangeKind.Final ) );
			}
			else {
				ComputeFadeStep( false );
				AnimationTimer.Start(  );
			}
		}
	}
	public void SetInputLocked( bool b ) {
		inputLocked = b;
	}
	public bool IsInputLocked(  ) {
		return inputLocked;
	}
	protected void HandleDownButtonClick( MouseEventArgs b ) {
		if( inputLocked ) {
			return;
		}
		if( b.Button == MouseButtons.Left ) {
			OnFadeInRequested(  );
		}
		else if( b.Button == System.Windows.Forms.MouseButtons.Right ) {
			// Rescales the meter from the active project before the blend is set, the same as a
			// fade-in does.
			Meter.SetScale( AppController.ActiveProject(  ).GetGridLevel(  ) );
			if( !IsMuted ) {
				// Stops any running fade so a tick cannot overwrite the forced blend value.
				AnimationTimer.Enabled = false;
				Meter.SetBlendFactor( 1F );
				IsMuted = true;
				OnStatusChanged( new ItemEventArgs2( VerticalScrollBar.ScrollChangeKind.Toggle, Fader.FadeCommand.Mute ) );
			}
			else {
				Meter.SetBlendFactor( 0F );
				IsMuted = false;
				OnStatusChanged( new ItemEventArgs2( VerticalScrollBar.ScrollChangeKind.Toggle, Fader.FadeCommand.Unmute ) );
			}
		}
	}
	protected virtual void OnFadeInRequested(  ) {
		Meter.SetScale( AppController.ActiveProject(  ).GetGridLevel(  ) );
		// A zero or negative fade time snaps the blend to 1 at once instead of animating.
		if( fadeInTime <= 0 ) {
			AnimationTimer.Enabled = false;
			Meter.SetBlendFactor( 1F );
			IsFadingIn = true;
			OnMeterValueChanged( this, new ItemEventArgs2( VerticalScrollBar.ScrollChangeKind.Final ) );
		}
		else {
			IsFadingIn = true;
			ComputeFadeStep( true );
			AnimationTimer.Start(  );
		}
	}
	private void OnControlResize( object b, System.EventArgs c ) {
		SuspendLayout(  );
		// Width is pinned to 48 whatever the requested size. The horizontal gap d that centres the
		// buttons is also used as the vertical spacing between the stacked parts.
		Width = 48;
		int d;
		System.Drawing.Size f = this.ClientSize;
		d = ( ( f.Width - DownButton.Width ) / 2 );
		DownButton.Left = d;
		UpButton.Left = d;
		if( buttonsVisible ) {
			DownButton.Top = this.ClientSize.Height - DownButton.Height - 3;
			// Builds the stack from the bottom: down button 3 px above the edge, then the up
			// button, then the header, and the meter fills what is left above.
			UpButton.Top = ( DownButton.Top - UpButton.Height ) - d;
			Header.Top = ( UpButton.Top - Header.Height ) - d;
			Meter.Height = Header.Top - 6;
		}
		else {
			Header.Top = this.ClientSize.Height - Header.Height - 3;
			Meter.Height = Header.Top - 6;
		}
		ResumeLayout(  );
	}
	private void OnMeterValueChanged( object b, ItemEventArgs2 c ) {
		ItemEventArgs2 args = c;
		OnStatusChanged( args );
		// A Final change ends mute. The blend drops to 0 only when no fade-in holds it up.
		if( ( args != null ) && ( ( int )args.Source == ( int )VerticalScrollBar.ScrollChangeKind.Final ) ) {
			if( IsMuted ) {
				IsMuted = false;
				if( !IsFadingIn ) {
					Meter.SetBlendFactor( 0F );
				}
			}
		}
		// Level follows the meter only on Final changes and never on intermediate steps.
		if( ( int )c.Source == ( int )VerticalScrollBar.ScrollChangeKind.Final ) {
			Level = Meter.GetValue(  );
		}
		if( stateChangedHandlers != null ) {
			stateChangedHandlers( this, c );
		}
	}
	protected virtual void OnStatusChanged( ItemEventArgs2 b ) {
	}
	private void OnMeterMouseClicked( object b, MouseEventArgs c ) {
		System.Drawing.Point d;
		// Converts the click from meter coordinates to this control's coordinates before
		// forwarding it.
		d = Meter.PointToScreen( c.Location );
		d = PointToClient( d );
		if( mouseMovedHandlers != null ) {
			mouseMovedHandlers( this, new MouseEventArgs( c.Button, c.Clicks, d.X, d.Y, c.Delta ) );
		}
	}
	public void SetLevel( float b ) {
		// Calls from other threads are marshalled to the UI thread with BeginInvoke, so they
		// return before the value is applied.
		if( InvokeRequired ) {
			SetLevelDelegate c = setLevelDelegate;
			object[] d = new object[] { b };
			BeginInvoke( c, d );
			return;
		}
		ApplyLevel( b );
	}
	public float GetLevel(  ) {
		return Meter.GetDisplayValue(  );
	}
	private void ApplyLevel( float b ) {
		// While IsFrozen is set, incoming levels are dropped.
		if( IsFrozen ) {
			return;
		}
		Meter.SetValue( b );
	}
	public void SetMeterThreshold( float b ) {
		Meter.SetFillTarget( b );
	}
	public float GetMeterThreshold(  ) {
		return Meter.GetFillTarget(  );
	}
	public void SetMeterFlag( bool b ) {
		Meter.SetFineControl( b );
	}
	public bool GetMeterFlag(  ) {
		return Meter.IsFineControl(  );
	}
	public void ResetMeter(  ) {
		Meter.CommitFill(  );
	}
	public void SetMeterPeak( float b ) {
		Meter.UpdateFill( b );
	}
	public override string Text {
		get {
			return Header.Text;
		}
		set {
			Header.Text = value;
		}
	}
	public void SetHeaderColor( System.Drawing.Color b ) {
		Header.SetNormalColor( b );
	}
	public System.Drawing.Color GetHeaderColor(  ) {
		return Header.GetNormalColor(  );
	}
	public void SetHeaderStyle( StateIndicator.ColorScheme b ) {
		Header.SetColorScheme( b );
	}
	public StateIndicator.ColorScheme GetHeaderStyle(  ) {
		return Header.GetColorScheme(  );
	}
	public void SetTheme( FaderControl.ColorScheme b ) {
		switch( b ) {
		case FaderControl.ColorScheme.Default:
			Header.BackColor = ButtonPainter.StatePalette.DefaultColor;
			break;
		case FaderControl.ColorScheme.Cornflower:
			Header.BackColor = ButtonPainter.StatePalette.CornflowerStateColor;
			break;
		case FaderControl.ColorScheme.Lime:
			Header.BackColor = ButtonPainter.StatePalette.LimeStateColor;
			break;
		}
	}
	public FaderControl.ColorScheme GetTheme(  ) {
		// Matches the header colour against the palette; any colour that is not Lime or Cornflower
		// reads back as Default.
		if( Header.BackColor == ButtonPainter.StatePalette.LimeStateColor ) {
			return FaderControl.ColorScheme.Lime;
		}
		else if( Header.BackColor == ButtonPainter.StatePalette.CornflowerStateColor ) {
			return FaderControl.ColorScheme.Cornflower;
		}
		else {
			return FaderControl.ColorScheme.Default;
		}
	}
	public void SetButtonsVisible( bool b ) {
		if( b ) {
			// Re-adding the buttons puts them back in the control list, and the layout pass below
			// repositions everything for the new mode.
			Controls.Add( DownButton );
			Controls.Add( UpButton );
		}
		else {
			Controls.Remove( DownButton );
			Controls.Remove( UpButton );
		}
		buttonsVisible = b;
		OnControlResize( this, null );
	}
	public bool GetButtonsVisible(  ) {
		return buttonsVisible;
	}
	public void SetToolTip( System.Windows.Forms.ToolTip b ) {
		Header.SetExternalToolTip( b );
		UpButton.SetExternalToolTip( b );
		DownButton.SetExternalToolTip( b );
	}
	public System.Windows.Forms.ToolTip GetToolTip(  ) {
		return Header.GetExternalToolTip(  );
	}
	protected override void Dispose( bool b ) {
		if( b && (components != null) ) {
			components.Dispose(  );
		}
		base.Dispose( b );
	}
	private void InitializeComponent(  ) {
		this.Meter = new VerticalScrollBar(  );
		this.SuspendLayout(  );
		// 
		// Meter
		// 
		this.Meter.SetBlendFactor( 0F );
		this.Meter.SetScale( 1F );
		this.Meter.SetIndicatorRatio( 0F );
		this.Meter.SetIndicatorVisible( false );
		this.Meter.Location = new System.Drawing.Point( 9, 0 );
		this.Meter.Name = "Meter";
		this.Meter.Size = new System.Drawing.Size( 30, 106 );
		this.Meter.SetThumbColor( System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 204 ) ) ) ), ( ( int )( ( ( byte )( 255 ) ) ) ), ( ( int )( ( ( byte )( 196 ) ) ) ) ) );
		this.Meter.TabIndex = 1;
		this.Meter.SetValue( 0F );
		this.Meter.SetWheelDivisions( 20 );
		this.Meter.AddValueChanged( new ItemEventHandler2( this.OnMeterValueChanged ) );
		this.Meter.AddMouseClicked( new System.Windows.Forms.MouseEventHandler( this.OnMeterMouseClicked ) );
		// 
		// FaderControl
		// 
		this.AllowDrop = true;
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add( this.Meter );
		this.DoubleBuffered = true;
		this.Name = "FaderControl";
		this.Size = new System.Drawing.Size( 112, 232 );
		this.Resize += new System.EventHandler( this.OnControlResize );
		this.ResumeLayout( false );
	}
	/// <summary>
	/// Header colour of the fader: grey (Default, Normal, inactive), cornflower (Cornflower) or lime
	/// (Lime, Selected, active). The theme is read back from the header colour.
	/// </summary>
	public enum ColorScheme {
		Default = 0,
		Normal = Default,
		inactive = Default,
		Cornflower = 1,
		Lime = 2,
		Selected = Lime,
		active = Lime
	}
}

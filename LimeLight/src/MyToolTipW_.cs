/*
 * Provides a user control with a lower and an upper numeric box joined by a hyphen label, an
 * optional image button on the left and an optional hint icon on the right. OnResize recomputes
 * positions and size from the edit mode and the icon's visibility, and SetMode and
 * SetCaptionVisible call it directly. A value change in either box always raises the changed
 * handlers. It raises the user-changed handlers only when no setter is running, because the
 * setters set iAmChanging around their updates. A click on the button raises the mode-one or the
 * mode-two click handlers, depending on the current mode. The companion designer removes the
 * sizing grips and adds snap lines taken from the inner boxes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

[Designer(typeof(NumericPairDesigner))]
public sealed class NumericPairControl : System.Windows.Forms.UserControl 
{
	#region Event Handlers
	/// <summary>
	/// lowerValueChanged holds the handlers added by AddChangedHandler and upperValueChanged those
	/// added by AddUserChangedHandler; a change in either box raises both.
	/// </summary>
	private System.EventHandler lowerValueChanged;
	private System.EventHandler upperValueChanged;
	/// <summary>
	/// These hold the mode-one and mode-two click handlers. The button's click handler in
	/// InitializeComponent picks one of them according to theType.
	/// </summary>
	private System.EventHandler lowerCheckBoxCheckChanged;
	private System.EventHandler upperCheckBoxCheckChanged;
	#endregion

	/// <summary>
	/// True only while a setter is changing a box, so that OnControlsValueChanged can skip the
	/// user-changed handlers for changes made in code.
	/// </summary>
	private bool iAmChanging = false;

	private NumericPairControl.EditMode theType = NumericPairControl.EditMode.None;

	#region Member Data
	public NumericPairControl parent;
	public NumericPairControl next;
	#endregion

	#region Controls
	private System.Windows.Forms.NumericUpDown nLowerValue;
	private System.Windows.Forms.Label lHyphen;
	private System.Windows.Forms.NumericUpDown nUpperValue;
	private System.ComponentModel.IContainer components = null;
	private ImageToggleButton bLowerName;
	private HintIcon cbCheckLower;
	#endregion

	/// <summary>
	/// Synchronized locks this instance while the delegate is combined, so two concurrent adds or
	/// removes cannot lose a handler. Every add and remove method below works the same way.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangedHandler(System.EventHandler value)
	{
		this.lowerValueChanged = (EventHandler)System.Delegate.Combine(this.lowerValueChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangedHandler(System.EventHandler value)
	{
		this.lowerValueChanged = (EventHandler)System.Delegate.Remove(this.lowerValueChanged, value);
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddUserChangedHandler(System.EventHandler value)
	{
		this.upperValueChanged = (EventHandler)System.Delegate.Combine(this.upperValueChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveUserChangedHandler(System.EventHandler value)
	{
		this.upperValueChanged = (EventHandler)System.Delegate.Remove(this.upperValueChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddModeOneClickHandler(System.EventHandler value)
	{
		this.lowerCheckBoxCheckChanged = (EventHandler)System.Delegate.Combine(this.lowerCheckBoxCheckChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveModeOneClickHandler(System.EventHandler value)
	{
		this.lowerCheckBoxCheckChanged = (EventHandler)System.Delegate.Remove(this.lowerCheckBoxCheckChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddModeTwoClickHandler(System.EventHandler value)
	{
		this.upperCheckBoxCheckChanged = (EventHandler)System.Delegate.Combine(this.upperCheckBoxCheckChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveModeTwoClickHandler(System.EventHandler value)
	{
		this.upperCheckBoxCheckChanged = (EventHandler)System.Delegate.Remove(this.upperCheckBoxCheckChanged, value);
	}

	/// <summary>
	/// Counts the parent links up to the root: a control with no parent returns 0, and its child
	/// returns 1.
	/// </summary>
	public int GetDepth()
	{
		int depth = 0;
		NumericPairControl ancestor = this.parent;
		while (ancestor != null)
		{
			ancestor = ancestor.parent;
			depth++;
		}
		return depth;
	}

	/// <summary>
	/// Follows parent until it is null; a control with no parent returns itself.
	/// </summary>
	public NumericPairControl GetRoot()
	{
		NumericPairControl root = this;
		while (root.parent != null)
		{
			root = root.parent;
		}
		return root;
	}
	
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);

		// In None mode the button is hidden and the lower box starts at x = 0; otherwise it starts
		// 3 px right of the button. Example: button width 24 puts the lower box at 27, so its
		// right edge is 97 and the upper box starts at 118.
		this.nLowerValue.Left = this.theType == NumericPairControl.EditMode.None ? 0 : this.bLowerName.Right + 3;
		this.nUpperValue.Left = this.nLowerValue.Right + 21;
		// Centres the hyphen 10 px past the lower box, inside the 21 px gap: a width of 16 and a
		// right edge of 97 give a left of 99.
		this.lHyphen.Left = 10 - lHyphen.Width / 2 + this.nLowerValue.Right;

		// The width ends at the upper box, or at the hint icon when it is shown.
		int nInitWidth = this.nUpperValue.Right;
		
		if (cbCheckLower.Visible)
		{
			cbCheckLower.Left = this.nUpperValue.Right + 3;
			nInitWidth = cbCheckLower.Right;
		}

		// The height follows the upper box in None mode and the taller button otherwise.
		this.Size = new System.Drawing.Size(nInitWidth, this.theType == NumericPairControl.EditMode.None 
									? this.nUpperValue.Height 
									: this.bLowerName.Height);
	}

	/// <summary>
	/// ModeOne disables both boxes and shows an image-only button. ModeTwo keeps them enabled and
	/// shows a button with text. None hides the button. The layout is then redone because the lower
	/// box shifts.
	/// </summary>
	public void SetMode(NumericPairControl.EditMode ofUpper)
	{
		this.theType = ofUpper;
		this.EnableUpper(this.theType != EditMode.ModeOne);

		this.bLowerName.Visible = theType != EditMode.None;

		if (this.theType == EditMode.ModeOne)
		{
			this.bLowerName.Text = "";
			bLowerName.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580159826)));
		}
		else if (this.theType == EditMode.ModeTwo)
		{
			this.bLowerName.Text = "Check To Remove";
			bLowerName.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580167502)));
		}
		this.OnResize(new System.EventArgs());
	}

	public NumericPairControl.EditMode GetMode()
	{
		return this.theType;
	}

	private void EnableUpper(bool bEnable)
	{
		this.nLowerValue.Enabled = bEnable;
		this.nUpperValue.Enabled = bEnable;
		
		// Disabled boxes get the separator colour. Since the highlight state is read back from
		// BackColor, this also clears any highlight.
		this.nLowerValue.BackColor = bEnable ? ButtonPainter.GetForeColor() : ButtonPainter.GetSeparatorColor();
		this.nUpperValue.BackColor = this.nLowerValue.BackColor;
	}


	public void SetMinHighlight(bool bHighlighted)
	{
		this.nLowerValue.BackColor = bHighlighted ? ButtonPainter.GetErrorColor() : ButtonPainter.GetForeColor();
	}

	/// <summary>
	/// The highlight has no field of its own: it is true only while BackColor still equals the
	/// error colour.
	/// </summary>
	public bool IsMinHighlighted()
	{
		return this.nLowerValue.BackColor == ButtonPainter.GetErrorColor();
	}
	
	public void SetMaxHighlight(bool bHighlighted)
	{
		this.nUpperValue.BackColor = bHighlighted ? ButtonPainter.GetErrorColor() : ButtonPainter.GetForeColor();
	}

	public bool IsMaxHighlighted()
	{
		return this.nUpperValue.BackColor == ButtonPainter.GetErrorColor();
	}


	/// <summary>
	/// Only values under Minimum are clamped; e.g. -5 with Minimum 0 sets 0. Because iAmChanging is
	/// set, the resulting ValueChanged raises only the changed handlers.
	/// </summary>
	public void SetMinValue(int nValue)
	{
		iAmChanging = true;

		if (nValue < this.nLowerValue.Minimum)
			this.nLowerValue.Value = this.nLowerValue.Minimum;
		else
			this.nLowerValue.Value = nValue;

		iAmChanging = false;
	}
	
	public int GetMinValue()
	{
		return (int) this.nLowerValue.Value;
	}

	/// <summary>
	/// Only values above Maximum are clamped; e.g. 300 with the designer's Maximum of 255 sets 255.
	/// </summary>
	public void SetMaxValue(int nValue)
	{
		iAmChanging = true;

		if (nValue > this.nUpperValue.Maximum)
			this.nUpperValue.Value = this.nUpperValue.Maximum;
		else
			this.nUpperValue.Value = nValue;

		iAmChanging = false;
	}

	public int GetMaxValue()
	{
		return (int) this.nUpperValue.Value;
	}

	/// <summary>
	/// Both boxes share one Minimum. If NumericUpDown pulls a current value up into the new range,
	/// that change happens while iAmChanging is set, so user-changed handlers are not raised.
	/// </summary>
	public void SetLowerBound(int nValue)
	{
		iAmChanging = true;
		
		this.nLowerValue.Minimum = nValue;
		this.nUpperValue.Minimum = nValue;

		iAmChanging = false;
	}

	public int GetLowerBound()
	{
		return (int) this.nLowerValue.Minimum;
	}

	/// <summary>
	/// Both boxes share one Maximum. Any value NumericUpDown pulls down during this call counts as
	/// a change made in code.
	/// </summary>
	public void SetUpperBound(int nValue)
	{
		iAmChanging = true;
		
		this.nLowerValue.Maximum = nValue;
		this.nUpperValue.Maximum = nValue;

		iAmChanging = false;
	}

	public int GetUpperBound()
	{
		return (int) this.nUpperValue.Maximum;
	}

	public Control GetMinControl()
	{
		return this.nLowerValue;
	}

	public Control GetMaxControl()
	{
		return this.nUpperValue;
	}

	/// <summary>
	/// Both boxes' ValueChanged events are wired here.
	/// </summary>
	private void OnValueChanged(object sender, System.EventArgs e)
	{
		this.OnControlsValueChanged(new System.EventArgs());
	}

	public void SetToolTip(ToolTip tooltip)
	{
		this.bLowerName.SetExternalToolTip(tooltip);
	}

	public ToolTip GetToolTip()
	{
		return bLowerName.GetExternalToolTip();
	}

	/// <summary>
	/// The changed handlers run on every change; the user-changed handlers run only when no setter
	/// is in progress. Each handler receives this control as sender.
	/// </summary>
	private void OnControlsValueChanged(System.EventArgs e) 
	{
		if (this.lowerValueChanged != null) 
		{
			this.lowerValueChanged(this, new System.EventArgs());
		}
		if (!iAmChanging && this.upperValueChanged != null) 
		{
			this.upperValueChanged(this, new System.EventArgs());
		}
	}

	public override string ToString()
	{
		return "Lower: " + GetMinValue()
			+ ", Upper" + GetMaxValue()
			+ ", Min: " + GetLowerBound()
			+ ", Max: " + this.GetUpperBound();
	}

	/// <summary>
	/// Showing or hiding the icon changes the control's width, so the layout is recomputed.
	/// </summary>
	public void SetCaptionVisible(bool bShow)
	{
		this.cbCheckLower.Visible = bShow;
		this.OnResize(new System.EventArgs());
	}
	
	public bool IsCaptionVisible()
	{
		return this.cbCheckLower.Visible;
	}

	public void SetCaption(string name)
	{
		this.cbCheckLower.Text = name;
	}

	public string GetCaption()
	{
		return this.cbCheckLower.Text;
	}

	/// <summary>
	/// The key is stored as the hint text of the icon.
	/// </summary>
	public void SetCaptionKey(string tooltip)
	{
		this.cbCheckLower.SetHintText(tooltip);
	}

	public string GetCaptionKey()
	{
		return this.cbCheckLower.GetHintText();
	}

	/// <summary>
	/// None hides the button. ModeOne disables the boxes and routes clicks to the mode-one
	/// handlers. ModeTwo routes clicks to the mode-two handlers.
	/// </summary>
	public enum EditMode { None, ModeOne, ModeTwo };
	#region Constructor(s)
	/// <summary>
	/// Links this control into a chain: parent is the control one level up, used by GetDepth and
	/// GetRoot, and next is set from last.
	/// </summary>
	public NumericPairControl(
		NumericPairControl parent,
		NumericPairControl last)
		: this()
	{
		this.parent = parent;
		this.next = last;
	}

	public NumericPairControl()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}
	#endregion

	/// <summary>
	/// Disposes components only on an explicit dispose. The child controls are released by the base
	/// class.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumericPairControl));
		this.nLowerValue = new System.Windows.Forms.NumericUpDown();
		this.lHyphen = new System.Windows.Forms.Label();
		this.nUpperValue = new System.Windows.Forms.NumericUpDown();
		this.bLowerName = new ImageToggleButton();
		this.cbCheckLower = new HintIcon();
		((System.ComponentModel.ISupportInitialize)(this.nLowerValue)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.nUpperValue)).BeginInit();
		this.SuspendLayout();
		// 
		// nLowerValue
		// 
		this.nLowerValue.Location = new System.Drawing.Point(0, 0);
		this.nLowerValue.Maximum = new System.Decimal(new int[] {
																	255,
																	0,
																	0,
																	0});
		this.nLowerValue.Name = "nLowerValue";
		this.nLowerValue.Size = new System.Drawing.Size(70, 20);
		this.nLowerValue.TabIndex = 34;
		this.nLowerValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
		// 
		// lHyphen
		// 
		this.lHyphen.AutoSize = true;
		this.lHyphen.Location = new System.Drawing.Point(72, 3);
		this.lHyphen.Name = "lHyphen";
		this.lHyphen.Size = new System.Drawing.Size(16, 13);
		this.lHyphen.TabIndex = 35;
		this.lHyphen.Text = "--";
		// 
		// nUpperValue
		// 
		this.nUpperValue.Location = new System.Drawing.Point(91, 0);
		this.nUpperValue.Maximum = new System.Decimal(new int[] {
																	255,
																	0,
																	0,
																	0});
		this.nUpperValue.Name = "nUpperValue";
		this.nUpperValue.Size = new System.Drawing.Size(70, 20);
		this.nUpperValue.TabIndex = 36;
		this.nUpperValue.Value = new System.Decimal(new int[] {
																  255,
																  0,
																  0,
																  0});
		this.nUpperValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
		this.nUpperValue.Resize += new System.EventHandler((object sender, System.EventArgs e) => this.OnResize(new System.EventArgs()));

		// 
		// bLowerName
		// 
		this.bLowerName.BackColor = System.Drawing.Color.Transparent;
		this.bLowerName.SetContentBounds(new System.Drawing.Rectangle(3, 2, 18, 18));
		this.bLowerName.SetFocusOnClick(true);
		this.bLowerName.ForeColor = System.Drawing.Color.Transparent;
		this.bLowerName.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.bLowerName.SetSourceName("");
		this.bLowerName.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bLowerName.Location = new System.Drawing.Point(0, 0);
		this.bLowerName.Name = "bLowerName";
		this.bLowerName.SetExternalToolTip(null);
		this.bLowerName.Size = new System.Drawing.Size(24, 22);
		this.bLowerName.TabIndex = 37;
		this.bLowerName.Text = "";
		this.bLowerName.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.bLowerName.Visible = false;
		this.bLowerName.AddClickHandler(new EventHandler((object sender, EventArgs e) => {
			if (theType == EditMode.ModeOne)
			{
				if (lowerCheckBoxCheckChanged != null)
					lowerCheckBoxCheckChanged(this, new System.EventArgs());
			}
			else if (theType == EditMode.ModeTwo)
			{
				if (upperCheckBoxCheckChanged != null)
					upperCheckBoxCheckChanged(this, new System.EventArgs());
			}}));
		// 
		// cbCheckLower
		// 
		this.cbCheckLower.Location = new System.Drawing.Point(164, 3);
		this.cbCheckLower.Name = "cbCheckLower";
		this.cbCheckLower.Size = new System.Drawing.Size(16, 16);
		this.cbCheckLower.TabIndex = 38;
		this.cbCheckLower.Visible = false;
		// 
		// NumericPairControl
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.cbCheckLower);
		this.Controls.Add(this.bLowerName);
		this.Controls.Add(this.nLowerValue);
		this.Controls.Add(this.lHyphen);
		this.Controls.Add(this.nUpperValue);
		this.Name = "SizableW";
		this.Size = new System.Drawing.Size(201, 40);
		((System.ComponentModel.ISupportInitialize)(this.nLowerValue)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.nUpperValue)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
}

/// <summary>
/// Designer for NumericPairControl. It removes every sizing grip because OnResize sets the
/// control's size itself.
/// </summary>
public sealed class NumericPairDesigner : System.Windows.Forms.Design.ControlDesigner
{
	public override System.Windows.Forms.Design.SelectionRules SelectionRules
	{
		get
		{
			return base.SelectionRules & ~System.Windows.Forms.Design.SelectionRules.AllSizeable;
		}
	}


	/// <summary>
	/// Adds three snap lines to the base lines: the lower box's text baseline and vertical lines at
	/// the lower box's left edge and the upper box's right edge.
	/// </summary>
	public override System.Collections.IList SnapLines 
	{
		get
		{
			//get the original one and add the rest of controls' visible boundaries

			System.Collections.IList snapLines = base.SnapLines;

			NumericPairControl w = this.Control as NumericPairControl;

			if (w == null)
			{
				return snapLines;
			}

			// A temporary designer for the lower box is the source of its baseline. If none can be
			// created, the base lines come back unchanged.
			System.ComponentModel.Design.IDesigner controlDesigner = 
				System.ComponentModel.TypeDescriptor.CreateDesigner(w.GetMinControl(), 
				typeof(System.ComponentModel.Design.IDesigner));

			if (controlDesigner == null)
			{
				return snapLines;
			}
			
			// The designer must be initialised with the box before its SnapLines can be read; the
			// using block then disposes it.
			controlDesigner.Initialize(w.GetMinControl());

			using (controlDesigner) 
			{
				if (controlDesigner is System.Windows.Forms.Design.ControlDesigner) 
				{
					System.Windows.Forms.Design.ControlDesigner d = (System.Windows.Forms.Design.ControlDesigner)controlDesigner;
					foreach (System.Windows.Forms.Design.Behavior.SnapLine line in d.SnapLines) 
					{
						if (line.SnapLineType == System.Windows.Forms.Design.Behavior.SnapLineType.Baseline) 
						{
							int baseOffset = line.Offset;
							// The inner baseline offset is relative to the box, so adding the
							// box's Top gives a baseline relative to this control.
							snapLines.Add(new System.Windows.Forms.Design.Behavior.SnapLine(System.Windows.Forms.Design.Behavior.SnapLineType.Baseline, baseOffset + w.GetMinControl().Top, line.Filter, line.Priority));
							// Only the first baseline is used.
							break;
						}
					}
				}
				else
				{
					// A designer that is not a ControlDesigner gives no baseline, and in that case
					// the vertical lines are not added either.
					return snapLines;
				}
			}


			snapLines.Add(new System.Windows.Forms.Design.Behavior.SnapLine(System.Windows.Forms.Design.Behavior.SnapLineType.Vertical, w.GetMinControl().Left));
			snapLines.Add(new System.Windows.Forms.Design.Behavior.SnapLine(System.Windows.Forms.Design.Behavior.SnapLineType.Vertical, w.GetMaxControl().Right)); 

			return snapLines;
		}
	}
}

/*
 * Edits a value through a single toggle button. ResetView creates a fresh button, gives it a
 * unique name from a counter shared by all instances, and wires its click to raise a value change
 * of 1. OnRefreshRequired sets the button's active state from whether ContainsValue accepts the
 * target's current value. RefreshView drops the button, so GetView returns null and SetCaption
 * does nothing until ResetView runs again. Caption changes are queued onto the button's thread
 * with BeginInvoke.
 */
#pragma warning disable 1591
public sealed class CheckboxItem : AttributeEditorBase {
    // Fields
    public static string namePrefix = "ColorWheel";
    private ImageToggleButton button;
    private static int instanceCount = 0;

    // Constructors
    public CheckboxItem()
    {
        label = namePrefix;
        SetSize(new System.Drawing.Size(25, 25));
    }


    // Methods
    public override void ResetView()
    {
        this.button = new ImageToggleButton();
        ImageToggleButton newButton = this.button;
        string prefix = "WCA_COLORWHEEL";
        // The counter is static, so buttons are named WCA_COLORWHEEL0, WCA_COLORWHEEL1 and so on
        // across all instances, in the order their views are built.
        int number = instanceCount++;
        newButton.Name = prefix + number.ToString();
        this.button.AddClickHandler(new System.EventHandler(this.HandleClick));
        if (GetDocument() != null)
        {
            this.button.Text = GetDocument().GetNextName();
        }

        RefreshIfNeeded();
    }

    private void HandleClick(object sender, System.EventArgs e)
    {
        // Every click reports 1 whatever the button's state, while GetValue always answers 0.
        RaiseValueChanged(1f);
    }

    public override void RefreshView()
    {
        this.button = null;
    }

    public override System.Windows.Forms.Control GetView()
    {
        return this.button;
    }


    public override int GetChannelCount()
    {
        return 0;
    }


    public override float GetValue()
    {
        return 0f;
    }


    public override void OnRefreshRequired()
    {
        // With no value on the target, the button keeps its current state.
        if (!ResolveTarget().HasValue())
        {
            return;
        }

        float value = ResolveTarget().GetValue();
        this.SetChecked(ContainsValue(value));
    }

    private void SetChecked(bool isChecked)
    {
        // The state is written only when it differs from the current one.
        if (isChecked != this.button.GetActiveState())
        {
            if (isChecked)
            {
                this.button.SetActiveState(true);
                return;
            }

            this.button.SetActiveState(false);
        }
    }

    public override string GetCaption()
    {
        return base.GetCaption();
    }


    public override void SetCaption(string text)
    {
        // With no button, base.SetCaption is never reached, because it only runs inside the queued
        // delegate.
        if (this.button != null)
        {
            ImageToggleButton target = this.button;
            target.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                base.SetCaption(text);
                if (target.Text != GetCaption())
                {
                    target.Text = GetCaption();
                }
            }));
        }
    }
}
#pragma warning restore 1591

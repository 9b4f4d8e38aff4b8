/// <summary>
/// Column tree view with a fixed row height.
/// </summary>
public sealed class ContainerForm : ColumnTreeView
{
	private System.ComponentModel.IContainer components = null;

	public ContainerForm()
		: base()
	{
		InitializeComponent();
		// Fixed row height in pixels for every row of the view.
		rowHeight = 25;
	}
	
	/// <summary>
	/// Disposes things which might leak.
	/// </summary>
	protected void DisposeComponents(bool disposing)
	{
		// Only managed components are released on an explicit dispose, never from a finaliser.
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
	}
	#endregion
}

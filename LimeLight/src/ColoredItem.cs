/*
 * A Fixture2 subclass with a public Tint color and a fixed presentable class name.
 */
using System.Drawing;

public sealed class ColoredItem : Fixture2 {
	public System.Drawing.Color Tint;

	public ColoredItem( double designerClassID ) : base( designerClassID ) {
	}

	public override string PresentableClassName { 
		get {
			return "Curved Cells UI";
		} 
	}
}

/*
 * Wraps a project fixture for cue lists and reads its position from that fixture. It is saved as
 * one XML element with id, X and Y children, and read back by resolving the id through the active
 * project. The static comparison delegates order items by where the fixture's display sits on
 * screen, while CompareTo uses the fixture's own ordering.
 */
using System;
using System.Xml;
using System.Drawing;
using LimeLight.LLDataStructure;

public sealed class FixtureItem: IComparable<FixtureItem>
{
	public Fixture					Fixture;
	public static string						ElementName = "FixtureControl";

	public static Comparison<FixtureItem> ByX = new Comparison<FixtureItem>(CompareByX);
	public static Comparison<FixtureItem> ByY = new Comparison<FixtureItem>(CompareByY);

	public FixtureItem()
	{
		SetX(0);
		SetY(0);
		Fixture = null;
	}

	public FixtureItem(Fixture fixture)
		: this()
	{
		Fixture = fixture;
	}

	/// <summary>
	/// Only children whose text parses as an integer are used, and their names are matched against
	/// the same names WriteXml writes. This constructor does not chain to the default one, so
	/// Fixture stays null when no id child matches.
	/// </summary>
	public FixtureItem(XmlNode xmlNode)
	{
		int val;
		foreach (XmlNode node in xmlNode.ChildNodes)
		{
			if (int.TryParse(node.InnerText, out val))
			{
				string name = node.Name;
				if (name == StringDecoder.DecryptString(-580249920))
				{
					Fixture = AppController.ActiveProject().FindFixtureById(val);
				}
				else if (name == StringDecoder.DecryptString(-580179046))
				{
					SetX(val);
				}
				else if (name == StringDecoder.DecryptString(-580147063))
				{
					SetY(val);
				}
			}
		}
	}

	/// <summary>
	/// Reads the coordinate from the fixture, so Fixture must be set before this is called.
	/// </summary>
	public int GetX()
	{
		return Fixture.X;
	}
	public void SetX(int x)
	{
	}

	public int GetY()
	{
		return Fixture.Y;
	}
	public void SetY(int y)
	{
	}
	public override string ToString()
	{
		if (Fixture != null)
			return Fixture.ToString();
		return "Empty Fixture Cue";
	}

	public void WriteXml(XmlTextWriter xmlWrite)
	{
		xmlWrite.WriteStartElement(ElementName);
		// Also requires a Fixture, since its id is written first.
		xmlWrite.WriteElementString(StringDecoder.DecryptString(-580249920), this.Fixture.FixtureId.ToString());
		xmlWrite.WriteElementString(StringDecoder.DecryptString(-580179046), this.GetX().ToString());		
		xmlWrite.WriteElementString(StringDecoder.DecryptString(-580147063), this.GetY().ToString());
		xmlWrite.WriteEndElement();
	}

	public int CompareTo(FixtureItem other)
	{
		return Fixture.CompareTo(other.Fixture);
	}
	private static int CompareByX(FixtureItem left, FixtureItem right)
	{
		if (right == null)
			return 1;
		if (left == null)
			return -1;
		// Returns the difference of the X coordinates: left at 40 and right at 10 gives 30, so
		// left sorts after right.
		Point lp = left.Fixture.disp.Location;
		return lp.X - right.Fixture.disp.Location.X;
	}
	private static int CompareByY(FixtureItem left, FixtureItem right)
	{
		if (right == null)
			return 1;
		if (left == null)
			return -1;
		Point lp = left.Fixture.disp.Location;
		return lp.Y - right.Fixture.disp.Location.Y;
	}
}

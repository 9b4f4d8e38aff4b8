/*
 * Holds two small data types. ValueRange maps an integer range linearly onto a float range:
 * ComputeScale derives a slope and an intercept from the four endpoints, after which ToFloat and
 * ToInt convert in either direction, and Copy returns an instance already scaled. DisplayGroup
 * keeps an ordered list of fixtures together with display settings. Its XML constructor reads
 * child elements whose names are resolved through a shared lookup table built on first use, and
 * Save writes back the same element names, so a saved group can be read again by that constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using LimeLight;
using LimeLight.LLDataStructure;

public class ValueRange
{
	public int StartValue;

	public int EndValue;

	public float StartFloat;

	public float EndFloat;

	/// <summary>
	/// Reciprocal of confSloOff, set only by ComputeScale and used by ToInt.
	/// </summary>
	private float confSloVal;

	/// <summary>
	/// Float change per integer step, (EndFloat - StartFloat) / (EndValue - StartValue).
	/// </summary>
	private float confSloOff;

	/// <summary>
	/// Float value at integer 0, the intercept of the mapping.
	/// </summary>
	private float confPosVal;

	/// <summary>
	/// All four endpoints at -1 is the state IsUnset reports.
	/// </summary>
	public ValueRange()
	{
		StartValue = -1;
		EndValue = -1;
		StartFloat = -1f;
		EndFloat = -1f;
	}

	public ValueRange(int maxD, int minD)
	{
		StartValue = maxD;
		EndValue = minD;
		StartFloat = -1f;
		EndFloat = -1f;
	}

	public ValueRange(int maxD, int minD, float maxP, float minP)
	{
		StartValue = maxD;
		EndValue = minD;
		StartFloat = maxP;
		EndFloat = minP;
	}
	/// <summary>
	/// The copy gets its coefficients recomputed, so it can convert even if this instance was never
	/// scaled.
	/// </summary>
	public ValueRange Copy()
	{
		ValueRange valueRange = new ValueRange(StartValue, EndValue, StartFloat, EndFloat);
		valueRange.ComputeScale();
		return valueRange;
	}
	/// <summary>
	/// Inclusive test that works whichever endpoint is larger; for Start 10 and End 2, pos 5 is
	/// inside.
	/// </summary>
	public bool ContainsInt(int pos)
	{
		if (StartValue <= EndValue)
		{
			if (pos >= StartValue && pos <= EndValue)
			{
				return true;
			}
		}
		else if (pos >= EndValue && pos <= StartValue)
		{
			return true;
		}
		return false;
	}

	public bool ContainsFloat(float pos)
	{
		if (StartFloat <= EndFloat)
		{
			if (pos >= StartFloat && pos <= EndFloat)
			{
				return true;
			}
		}
		else if (pos >= EndFloat && pos <= StartFloat)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the coefficients cached by ComputeScale. With 0..255 mapped to 0..1, dist 51 gives 0.2.
	/// Negative results clamp to 0, and a non-finite slope, as when both integer endpoints are
	/// equal, returns StartFloat.
	/// </summary>
	public float ToFloat(int dist)
	{
		if (!float.IsInfinity(confSloOff) && !float.IsNaN(confSloOff))
		{
			float num = (float)dist * confSloOff + confPosVal;
			if (num < 0f)
			{
				return 0f;
			}
			return num;
		}
		else
		{
			return StartFloat;
		}
	}

	/// <summary>
	/// Inverse of ToFloat with rounding: 0.2 on the 0..255 to 0..1 range gives round(0.2 * 255) =
	/// 51. Results are not clamped, and a non-finite reciprocal, as with equal float endpoints,
	/// returns StartValue.
	/// </summary>
	public int ToInt(float pos)
	{
		if (!float.IsInfinity(confSloVal) && !float.IsNaN(confSloVal))
		{
			return (int)Math.Round((double)((pos - confPosVal) * confSloVal));
		}
		return StartValue;
	}

	/// <summary>
	/// fract 0 yields StartFloat and 1 yields EndFloat; values outside 0..1 extrapolate.
	/// </summary>
	public float Interpolate(float fract)
	{
		return fract * (EndFloat - StartFloat) + StartFloat;
	}

	public override string ToString()
	{
		string[] array = new string[9];
		array[0] = StringDecoder.DecryptString(-580188902);
		array[1] = StartValue.ToString();
		array[2] = StringDecoder.DecryptString(-580159717);
		array[3] = EndValue.ToString();
		array[4] = StringDecoder.DecryptString(-580151602);
		array[5] = StartFloat.ToString();
		array[6] = StringDecoder.DecryptString(-580159717);
		array[7] = EndFloat.ToString();
		array[8] = StringDecoder.DecryptString(-580161484);
		return string.Concat(array);
	}


	/// <summary>
	/// Must run after the endpoints change, because ToFloat and ToInt read only the cached
	/// coefficients. Equal integer endpoints make the slope infinite or NaN, and equal float
	/// endpoints make the reciprocal infinite; both conversions detect these cases.
	/// </summary>
	public void ComputeScale()
	{
		confSloOff = (EndFloat - StartFloat) / (float)(EndValue - StartValue);
		confPosVal = StartFloat - (float)StartValue * confSloOff;
		confSloVal = 1f / confSloOff;
	}

	public bool IsUnset()
	{
		return StartValue == -1 && EndValue == -1 && StartFloat == -1f && EndFloat == -1f;
	}
}

public sealed class DisplayGroup : IEnumerable
{
	private int fixtSetupTg;

	/// <summary>
	/// Fixtures in display order; Save skips any null entries.
	/// </summary>
	private ArrayList cl_all_fixts = new ArrayList();

	public bool Enabled = true;

	public LimeLight.GUI.fixtureDisplay.__FixtDispLayout Layout;

	public bool ShowNames;

	public bool ShowValues;

	public LimeLight.GUI.__GenDispMode DisplayMode;
	public DisplayGroup(int ft)
	{
		fixtSetupTg = ft;
	}

	/// <summary>
	/// Child elements with unknown names are ignored. bool.TryParse and int.TryParse write false or
	/// 0 when they fail, so a malformed Enabled element leaves the group disabled.
	/// </summary>
	public DisplayGroup(XmlNode url)
	{
		cl_all_fixts = new ArrayList();
		Enabled = true;
		foreach (XmlNode xmlNode in url.ChildNodes)
		{
			string text;
			if ((text = xmlNode.Name) != null)
			{
				// The name-to-case table is static and built once, then shared by every
				// DisplayGroup read afterwards.
				if (LookupTables.NameIdMapThree == null)
				{
					LookupTables.NameIdMapThree = new Dictionary<string, int>(7)
					{
						{
							StringDecoder.DecryptString(-580244264),
							0
						},
						{
							StringDecoder.DecryptString(-580244256),
							1
						},
						{
							StringDecoder.DecryptString(-580244237),
							2
						},
						{
							StringDecoder.DecryptString(-580244350),
							3
						},
						{
							StringDecoder.DecryptString(-580244329),
							4
						},
						{
							StringDecoder.DecryptString(-580244327),
							5
						},
						{
							StringDecoder.DecryptString(-580244310),
							6
						}
					};
				}
				int num;
				if (LookupTables.NameIdMapThree.TryGetValue(text, out num))
				{
					switch (num)
					{
					case 0:
						int.TryParse(xmlNode.InnerText, out fixtSetupTg);
						break;
					case 1:
						// Text that is not a member name leaves Layout at its default.
						try
						{
							Layout = (LimeLight.GUI.fixtureDisplay.__FixtDispLayout)Enum.Parse(typeof(LimeLight.GUI.fixtureDisplay.__FixtDispLayout), xmlNode.InnerText);
						}
						catch
						{
						}
						break;
					case 2:
						ReadFixtures(xmlNode);
						break;
					case 3:
						bool.TryParse(xmlNode.InnerText, out Enabled);
						break;
					case 4:
						bool.TryParse(xmlNode.InnerText, out ShowNames);
						break;
					case 5:
						bool.TryParse(xmlNode.InnerText, out ShowValues);
						break;
					case 6:
					{
						// A temporary keeps DisplayMode unchanged when the text is not an integer.
						int num2 = -1;
						if (int.TryParse(xmlNode.InnerText, out num2))
						{
							DisplayMode = (LimeLight.GUI.__GenDispMode)num2;
						}
						break;
					}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each child holds one fixture id that is resolved in the active project. A parse or lookup
	/// exception stops reading and is logged, and fixtures already added are kept.
	/// </summary>
	private void ReadFixtures(XmlNode fl)
	{
		try
		{
			foreach (XmlNode xmlNode in fl)
			{
				cl_all_fixts.Add(AppController.ActiveProject().FindFixtureById(int.Parse(xmlNode.InnerText)));
			}
		}
		catch (Exception ex)
		{
			AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580244292));
		}
	}

	/// <summary>
	/// Writes the same element names the XML constructor reads, with the fixture list last and one
	/// child per non-null fixture holding its FixtureId; exceptions from the writer are logged
	/// rather than thrown.
	/// </summary>
	public void Save(XmlTextWriter xw)
	{
		try
		{
			xw.WriteStartElement(StringDecoder.DecryptString(-580244355));
			xw.WriteElementString(StringDecoder.DecryptString(-580244264), fixtSetupTg.ToString());
			xw.WriteElementString(StringDecoder.DecryptString(-580244256), Layout.ToString());
			xw.WriteElementString(StringDecoder.DecryptString(-580244350), Enabled.ToString());
			xw.WriteElementString(StringDecoder.DecryptString(-580244329), ShowNames.ToString());
			xw.WriteElementString(StringDecoder.DecryptString(-580244327), ShowValues.ToString());
			int num = (int)DisplayMode;
			xw.WriteElementString(StringDecoder.DecryptString(-580244310), num.ToString());
			xw.WriteStartElement(StringDecoder.DecryptString(-580244237));
			foreach (Fixture fixture in cl_all_fixts)
			{
				if (fixture != null)
				{
					xw.WriteElementString(StringDecoder.DecryptString(-580244469), fixture.FixtureId.ToString());
				}
			}
			xw.WriteEndElement();
			xw.WriteEndElement();
		}
		catch (Exception ex)
		{
			AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580244463));
		}
	}

	/// <summary>
	/// index is a position in the list before removal. For [A,B,C,D], moving A to 3 removes it,
	/// shifts index to 2 and yields [B,C,A,D]. An f that is not in the group changes nothing.
	/// </summary>
	public void MoveFixture(Fixture f, int index)
	{
		int num = cl_all_fixts.IndexOf(f);
		if (num >= 0 && num != index)
		{
			cl_all_fixts.RemoveAt(num);
			if (index > num)
			{
				index--;
			}
			cl_all_fixts.Insert(index, f);
		}
	}

	public int IndexOfFixture(Fixture f)
	{
		return cl_all_fixts.IndexOf(f);
	}

	public void AddFixture(Fixture f)
	{
		cl_all_fixts.Add(f);
	}

	public void ClearFixtures()
	{
		cl_all_fixts.Clear();
	}

	public void RemoveFixture(Fixture f)
	{
		cl_all_fixts.Remove(f);
	}

	public void RemoveFixtureAt(int indx)
	{
		cl_all_fixts.RemoveAt(indx);
	}

	public bool ContainsFixture(Fixture f)
	{
		return cl_all_fixts.Contains(f);
	}

	public int GetFixtureCount()
	{
		return cl_all_fixts.Count;
	}

	/// <summary>
	/// Enumerates the live list, so changing the group during a foreach throws.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		return cl_all_fixts.GetEnumerator();
	}

	public Fixture GetFixture(int indx)
	{
		return (Fixture)cl_all_fixts[indx];
	}

	public ArrayList GetReversedFixtures()
	{
		ArrayList arrayList = new ArrayList();
		for (int i = cl_all_fixts.Count - 1; i >= 0; i--)
		{
			arrayList.Add(cl_all_fixts[i]);
		}
		return arrayList;
	}

	/// <summary>
	/// Shallow copy sorted by the elements' own comparison; the group's order is unchanged.
	/// </summary>
	public ArrayList GetSortedFixtures()
	{
		ArrayList arrayList = (ArrayList)cl_all_fixts.Clone();
		arrayList.Sort();
		return arrayList;
	}
}

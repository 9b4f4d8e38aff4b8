/*
 * Binds one named attribute of a Fixture to a CueEntry and keeps a CueEntry snapshot in
 * CachedRender, which RebuildCache builds from the current fields. Constructors that take a
 * Fixture resolve the cue index from the attribute's Position at once. The XML constructor reads
 * only FixtureId and the values, so Rebind must run with the show data before the setting has a
 * Fixture. WriteXml leaves out values that are on the default side of what ReadXml restores before
 * reading.
 */
using System;
using System.Collections;
using System.Xml;
using LimeLight.LLDataStructure;

public sealed class FixtureSetting : CueEntry
{
	public bool IsLocked;

	/// <summary>
	/// Null after reading XML until Rebind resolves FixtureId.
	/// </summary>
	public Fixture Fixture;

	public int FixtureId;

	public string AttribName;

	public float Scale;

	/// <summary>
	/// Use GetCachedRender, which rebuilds this snapshot while it is missing or has a negative cue
	/// index.
	/// </summary>
	public CueEntry CachedRender;

	public FixtureSetting()
	{
		AttribName = string.Empty;
		SetFixture(default(Span));
		ComputeScale();
		startLevel = 0f;
		endLevel = 1f;
		SetHoldTime(0f);
		speed = 1f;
		level = 1f;
		delay = 0f;
	}

	/// <summary>
	/// IsLocked can be set after the chained constructor has built the cache, because the cache
	/// does not include it.
	/// </summary>
	public FixtureSetting(Fixture targetFixture, string attribName, Span span, float scaleFactor, bool locked)
		: this(targetFixture, attribName, span, scaleFactor)
	{
		IsLocked = locked;
	}

	public FixtureSetting(Fixture targetFixture, string attribName, Span span)
		: this(targetFixture, attribName, span, 1f)
	{
	}

	/// <summary>
	/// targetFixture must not be null, since it is dereferenced to find the index. RebuildCache
	/// runs last so the snapshot sees every value set here.
	/// </summary>
	public FixtureSetting(Fixture targetFixture, string attribName, Span span, float scaleFactor)
	{
		Fixture = targetFixture;
		AttribName = attribName;
		cueIndex = Fixture.GetAttrib(AttribName, true).Position;
		SetFixture(span);
		scale = scaleFactor;
		ComputeScale();
		startLevel = 0f;
		endLevel = 1f;
		SetHoldTime(0f);
		FixtureId = Fixture.FixtureId;
		RebuildCache();
	}

	/// <summary>
	/// WriteXml saves subscriptionId in place of the span start and length.
	/// </summary>
	public FixtureSetting(Fixture targetFixture, string attribName, int subscription)
	{
		Fixture = targetFixture;
		AttribName = attribName;
		cueIndex = Fixture.GetAttrib(AttribName, true).Position;
		SetFixture(default(Span));
		subscriptionId = subscription;
		scale = 1f;
		ComputeScale();
		startLevel = 0f;
		endLevel = 1f;
		SetHoldTime(0f);
		FixtureId = Fixture.FixtureId;
		RebuildCache();
	}

	public FixtureSetting(XmlNode node, float version)
	{
		ReadXml(node, version);
	}

	/// <summary>
	/// For example, a span start of 0.5 with scale 0.8 gives a Scale of 0.4.
	/// </summary>
	public float ComputeScale()
	{
		Scale = GetFixture().Start * scale;
		return Scale;
	}

	public void RebuildCache()
	{
		CachedRender = new CueEntry(GetIndex(), GetFixture(), scale, startLevel, endLevel, GetHoldTime(), level, delay, speed, subscriptionId);
	}

	/// <summary>
	/// Before rebuilding, the code retries resolving the index from Fixture.
	/// </summary>
	public CueEntry GetCachedRender()
	{
		if (CachedRender == null || CachedRender.GetCueIndex() < 0)
		{
			EnsureIndex();
			RebuildCache();
		}
		return CachedRender;
	}

	public override string ToString()
	{
		return AttribName;
	}

	/// <summary>
	/// The cache holds the subscription id it was built with, so it is rebuilt when that id
	/// changes.
	/// </summary>
	protected override void OnUnsubscribed()
	{
		RebuildCache();
	}

	/// <summary>
	/// Nothing is written without a bound Fixture. Span start and length are written only while
	/// subscriptionId is negative; the length is skipped when it is zero, which matches the zero
	/// that ReadXml sets. The method returns 0.
	/// </summary>
	public int WriteXml(XmlTextWriter writer)
	{
		if (Fixture != null && fixture.Start != -2f)
		{
			writer.WriteStartElement(StringDecoder.DecryptString(-580240540));
			writer.WriteAttributeString(StringDecoder.DecryptString(-580240536), Fixture.FixtureId.ToString());
			writer.WriteAttributeString(StringDecoder.DecryptString(-580149592), AttribName);
			if (subscriptionId < 0)
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580170630), Span.SingleToHexString(GetFixture().Start));
				Span span = GetFixture();
				if (span.GetLength() != 0f)
				{
					writer.WriteAttributeString(StringDecoder.DecryptString(-580240514), Span.SingleToHexString(GetFixture().GetLength()));
				}
			}
			else
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580183341), subscriptionId.ToString());
			}
			writer.WriteAttributeString(StringDecoder.DecryptString(-580240637), IsLocked.ToString());
			// Scale, start level and end level are written only when they are below 1, above 0 and
			// below 1, the defaults that ReadXml restores.
			if (scale < 1f)
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580240620), Span.SingleToHexString(scale));
			}
			if (startLevel > 0f)
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580240615), startLevel.ToString());
			}
			if (endLevel < 1f)
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580240599), endLevel.ToString());
			}
			if (speed > 0f)
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580240581), speed.ToString());
			}
			if (endLevel < 1f)
			{
				writer.WriteAttributeString(StringDecoder.DecryptString(-580240695), speed.ToString());
			}
			writer.WriteAttributeString(StringDecoder.DecryptString(-580240679), GetHoldTime().ToString());
			writer.WriteAttributeString(StringDecoder.DecryptString(-580240651), level.ToString());
			writer.WriteEndElement();
		}
		return 0;
	}

	/// <summary>
	/// Span, scale and levels are reset first, but speed, delay, hold time and level keep earlier
	/// values when absent. From version 1.1 the values are attributes, before that child elements.
	/// Both are XmlNodes with Name and InnerText, so ReadAttribute handles either, and the result
	/// is always true.
	/// </summary>
	public bool ReadXml(XmlNode node, float version)
	{
		fixture = default(Span);
		fixture.SetLength(0f);
		scale = 1f;
		startLevel = 0f;
		endLevel = 1f;
		if (version >= 1.1f)
		{
			IEnumerator enumerator = node.Attributes.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					XmlAttribute xmlAttribute = (XmlAttribute)enumerator.Current;
					ReadAttribute(xmlAttribute, version);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		else
		{
			IEnumerator enumerator2 = node.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					XmlNode child = (XmlNode)enumerator2.Current;
					ReadAttribute(child, version);
				}
			}
			finally
			{
				IDisposable disposable2 = enumerator2 as IDisposable;
				if (disposable2 != null)
				{
					disposable2.Dispose();
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns false for unknown names or unparsable text. A failed parse stores 0, so a malformed
	/// end level becomes 0, not 1.
	/// </summary>
	private bool ReadAttribute(XmlNode node, float version)
	{
		string name;
		if ((name = node.Name.ToLower()) != null)
		{
			if (name == StringDecoder.DecryptString(-580240536))
			{
				// Drops the bound Fixture so no stale reference remains until Rebind.
				Fixture = null;
				return int.TryParse(node.InnerText, out FixtureId);
			}
			if (name == StringDecoder.DecryptString(-580149592))
			{
				AttribName = node.InnerText;
				return true;
			}
			if (name == StringDecoder.DecryptString(-580170630))
			{
				return Span.TryParseByVersion(node.InnerText, version, out fixture.Start);
			}
			if (name == StringDecoder.DecryptString(-580240514))
			{
				return Span.TryParseByVersion(node.InnerText, version, out fixture.Length);
			}
			if (name == StringDecoder.DecryptString(-580183341))
			{
				return int.TryParse(node.InnerText, out subscriptionId);
			}
			if (name == StringDecoder.DecryptString(-580240620))
			{
				return Span.TryParseByVersion(node.InnerText, version, out scale);
			}
			if (name == StringDecoder.DecryptString(-580240753))
			{
				return float.TryParse(node.InnerText, out startLevel);
			}
			if (name == StringDecoder.DecryptString(-580157516))
			{
				// This key sets the start level only for files older than version 1.1.
				return version < 1.1f && float.TryParse(node.InnerText, out startLevel);
			}
			if (name == StringDecoder.DecryptString(-580240737))
			{
				return float.TryParse(node.InnerText, out endLevel);
			}
			if (name == StringDecoder.DecryptString(-580240735))
			{
				return float.TryParse(node.InnerText, out speed);
			}
			if (name == StringDecoder.DecryptString(-580240719))
			{
				return float.TryParse(node.InnerText, out delay);
			}
			if (name == StringDecoder.DecryptString(-580240817))
			{
				return float.TryParse(node.InnerText, out holdTime);
			}
			if (name == StringDecoder.DecryptString(-580240805))
			{
				return float.TryParse(node.InnerText, out level);
			}
			if (name == StringDecoder.DecryptString(-580240779))
			{
				return bool.TryParse(node.InnerText, out IsLocked);
			}
		}
		return false;
	}

	/// <summary>
	/// The found fixture is dereferenced, so the id must exist in the show. The cache is rebuilt
	/// last so it captures the new index and scale.
	/// </summary>
	public void Rebind(ShowData show)
	{
		Fixture = show.FindFixtureById(FixtureId);
		Channel channel = Fixture.GetAttrib(AttribName, true);
		cueIndex = channel.Position;
		ComputeScale();
		RebuildCache();
	}

	public void SetIndex(int index)
	{
		cueIndex = index;
		RebuildCache();
	}

	public int GetIndex()
	{
		EnsureIndex();
		return cueIndex;
	}

	/// <summary>
	/// The index is resolved only while it is negative; with no Fixture it stays -1.
	/// </summary>
	private void EnsureIndex()
	{
		if (cueIndex < 0)
		{
			cueIndex = ((Fixture == null) ? (-1) : Fixture.GetAttrib(AttribName, true).Position);
		}
	}
}

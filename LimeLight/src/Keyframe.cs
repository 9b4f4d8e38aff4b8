using System;
using System.Xml;

/// <summary>
/// Represents all the level information for a particular device.
/// </summary>
public sealed class Keyframe
{
	/// <summary>
	///  XML node hierarchy constant.
	/// </summary>
	public static string XmlElementName = "level";
	/// <summary>
	/// Fires when a value is changed, to notify the graphic controls
	/// tied to this instance.
	/// </summary>
	private EventHandler changed;
	/// <summary>
	/// The base DC level.
	/// </summary>
	private long time;
	/// <summary>
	/// min value for base dc level.
	/// </summary>
	private float rate;
	/// <summary>
	/// max value for base dc level.
	/// </summary>
	private float offset;
	/// <summary>
	/// default value for base dc level
	/// </summary>
	private float speed;
	/// <summary>
	/// Peak DC level.
	/// </summary>
	private long duration;
	/// <summary>
	/// min value for peak dc level.
	/// </summary>
	private float weight;
	/// <summary>
	/// max value for peak dc level.
	/// </summary>
	private float strength;
	/// <summary>
	/// default value for peak dc level
	/// </summary>
	private float angle;
	/// <summary>
	/// The default DC level of this <code>Keyframe</code> class instance.
	/// </summary>
	private long seed;
	/// <summary>
	/// Whether or not to update our level controls.
	/// </summary>
	public bool Enabled = true;
	/// <summary>
	/// Create a default instance of level smanager.
	/// </summary>
	public Keyframe() : this(0L, 0f, 1f, 0f, -1L, 1L, 0f, 1f, 0f) {}
	/// <summary>
	/// Puts the same value into every field, including the float minimum, maximum and default
	/// slots, so all nine read back as that value once converted. This is unlike SetAll, which
	/// zeroes the float fields.
	/// </summary>
	public Keyframe(long value) : this(value, (float)value, (float)value, (float)value, value, value, (float)value, (float)value, (float)value) {}
	/// <summary>
	/// Copy details of level smanager.
	/// </summary>
	/// <param name="other">level smanager to copy from.</param>
	public Keyframe(Keyframe other)
	{
		// The other instance must not be null, or this throws. A newly built instance has no
		// listeners yet, so the change notification inside CopyFrom reaches no one.
		CopyFrom(other);
	}
	/// <summary>
	/// Create an instance of level smanager with information.
	/// </summary>
	/// <param name="duration">default peak DC level.</param>
	/// <param name="weight">peak DC level min value.</param>
	/// <param name="strength">peak DC level max value.</param>
	/// <param name="angle">peak DC level default value.</param>
	/// <param name="seed">default DC level.</param>
	/// <param name="time">default AC level.</param>
	/// <param name="rate">AC level min value.</param>
	/// <param name="offset">AC level max value.</param>
	/// <param name="speed">AC level default value.</param>
	public Keyframe(long duration, float weight, float strength, float angle, long seed, long time, float rate, float offset, float speed)
	{
		// The parameter order differs from the order the fields are stored in. Duration comes
		// first and time comes sixth, and Clone relies on that same order when it rebuilds an
		// instance.
		this.time = time;
		this.rate = rate;
		this.offset = offset;
		this.speed = speed;
		this.duration = duration;
		this.weight = weight;
		this.strength = strength;
		this.angle = angle;
		this.seed = seed;
	}
	/// <summary>
	/// Allow other classes to attach handlers for value change notification.
	/// </summary>
	/// <param name="handler">The delegate method executed for a value change.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangedListener(EventHandler handler)
	{
		// The Synchronized attribute locks on this instance while the delegate is combined, so
		// concurrent adds do not lose a handler. The raise sites check and invoke the field
		// without that lock.
		changed += handler;
	}
	/// <summary>
	/// Allow other classes to remove handlers for value change notification.
	/// </summary>
	/// <param name="handler">The delegate method executed for a value change.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangedListener(EventHandler handler)
	{
		changed -= handler;
	}
	/// <summary>
	/// Set all value to the passed in value.
	/// </summary>
	/// <param name="value">the new value</param>
	public void SetAll(long value)
	{
		// The long fields and the float maximums take the given value, while the three float
		// minimums and defaults are forced to zero. Calling SetAll(5), for example, gives offset
		// 5, strength 5, rate 0 and speed 0.
		time = value;
		rate = 0f;
		offset = value;
		speed = 0f;
		duration = value;
		weight = 0f;
		strength = value;
		angle = 0f;
		seed = value;
		// The delegate is checked for null because it stays null until a listener is added.
		// Listeners are notified once, after all the fields are written.
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// Set all values manually.
	/// </summary>
	/// <param name="duration">default peak level value</param>
	/// <param name="weight">min peak level value</param>
	/// <param name="strength">max peak level value</param>
	/// <param name="angle">default peak level value</param>
	/// <param name="seed">default base dc level</param>
	/// <param name="time">default base ac level</param>
	/// <param name="rate">min base ac level</param>
	/// <param name="offset">max base ac level</param>
	/// <param name="speed">default base ac level</param>
	public void SetValues(long duration, float weight, float strength, float angle, long seed, long time, float rate, float offset, float speed)
	{
		// All nine fields are written before the single notification, so listeners never see a
		// half-updated set.
		this.time = time;
		this.rate = rate;
		this.offset = offset;
		this.speed = speed;
		this.duration = duration;
		this.weight = weight;
		this.strength = strength;
		this.angle = angle;
		this.seed = seed;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// Copy a <code>Keyframe</code> class instance.
	/// </summary>
	/// <param name="other">The level smanager to copy from</param>
	public void CopyFrom(Keyframe other)
	{
		// The changed delegate is not copied over, so this instance keeps its own listeners and
		// the source's listeners are not notified.
		time = other.time;
		rate = other.rate;
		offset = other.offset;
		speed = other.speed;
		duration = other.duration;
		weight = other.weight;
		strength = other.strength;
		angle = other.angle;
		seed = other.seed;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// Create a copy of this <code>Keyframe</code> class instance.
	/// </summary>
	/// <returns>Return a copy of this instance.</returns>
	public Keyframe Clone()
	{
		// The arguments must follow the constructor's parameter order, not the field order.
		// Swapping them would silently mix the peak values with the base values.
		return new Keyframe(duration, weight, strength, angle, seed, time, rate, offset, speed);
	}
	public void WriteXmlElements(System.Xml.XmlTextWriter writer)
	{
		// These element names are the persisted format and must match ReadXmlElements exactly. The
		// numbers are written with the current culture's formatting.
		writer.WriteElementString("DepPBDCL", time.ToString());
		writer.WriteElementString("PBACMin", rate.ToString());
		writer.WriteElementString("PBACMax", offset.ToString());
		writer.WriteElementString("PBACDef", speed.ToString());
		writer.WriteElementString("DPDCL", duration.ToString());
		writer.WriteElementString("DPDCMin", weight.ToString());
		writer.WriteElementString("DPDCMax", strength.ToString());
		writer.WriteElementString("DPDCDef", angle.ToString());
		writer.WriteElementString("DBDCL", seed.ToString());
	}
	/// <summary>
	/// Read out level smanager information.
	/// </summary>
	/// <param name="node">The node that contains the level smanager information.</param>
	public bool ReadXmlElements(System.Xml.XmlNode node)
	{
		// Only a missing element is caught. A missing child gives a null node and so a
		// NullReferenceException. Badly formed numbers throw FormatException, which passes to the
		// caller. Fields parsed before the failure keep their new values, so a false result can
		// leave the instance partly updated. No change notification is raised on success.
		try
		{
			time = long.Parse(node["DepPBDCL"].InnerText);
			rate = float.Parse(node["PBACMin"].InnerText);
			offset = float.Parse(node["PBACMax"].InnerText);
			speed = float.Parse(node["PBACDef"].InnerText);
			duration = long.Parse(node["DPDCL"].InnerText);
			weight = float.Parse(node["DPDCMin"].InnerText);
			strength = float.Parse(node["DPDCMax"].InnerText);
			angle = float.Parse(node["DPDCDef"].InnerText);
			seed = long.Parse(node["DBDCL"].InnerText);
		}
		catch (NullReferenceException ex)
		{
			AppController.LogMessage(LimeLight.LogDetail.Important, this, ex.Message);
			return false;
		}
		return true;
	}
	public void WriteXml(System.Xml.XmlTextWriter writer)
	{
		writer.WriteStartElement(XmlElementName);
		WriteXmlElements(writer);
		writer.WriteEndElement();
	}
	public void WriteXmlAttributes(System.Xml.XmlTextWriter writer)
	{
		writer.WriteAttributeString("DepPBDCL", time.ToString());
		writer.WriteAttributeString("PBACMin", rate.ToString());
		writer.WriteAttributeString("PBACMax", offset.ToString());
		writer.WriteAttributeString("PBACDef", speed.ToString());
		writer.WriteAttributeString("DPDCL", duration.ToString());
		writer.WriteAttributeString("DPDCMin", weight.ToString());
		writer.WriteAttributeString("DPDCMax", strength.ToString());
		writer.WriteAttributeString("DPDCDef", angle.ToString());
		writer.WriteAttributeString("DBDCL", seed.ToString());
	}
	/// <summary>
	/// Read out level smanager information.
	/// </summary>
	/// <param name="node">The node that contains the level smanager information.</param>
	public bool ReadXmlAttributes(System.Xml.XmlNode node)
	{
		// The node must be an XmlElement, or the cast throws InvalidCastException.
		System.Xml.XmlElement xmlElement = (System.Xml.XmlElement)node;
		
		// When an attribute is absent or cannot be parsed, TryParse sets the field to zero rather
		// than keeping the old value. The method reports true regardless, and no listeners are
		// notified.
		long.TryParse(xmlElement.GetAttribute("DepPBDCL"), out time);
		float.TryParse(xmlElement.GetAttribute("PBACMin"), out rate);
		float.TryParse(xmlElement.GetAttribute("PBACMax"), out offset);
		float.TryParse(xmlElement.GetAttribute("PBACDef"), out speed);
		long.TryParse(xmlElement.GetAttribute("DPDCL"), out duration);
		float.TryParse(xmlElement.GetAttribute("DPDCMin"), out weight);
		float.TryParse(xmlElement.GetAttribute("DPDCMax"), out strength);
		float.TryParse(xmlElement.GetAttribute("DPDCDef"), out angle);
		long.TryParse(xmlElement.GetAttribute("DBDCL"), out seed);
		return true;
	}
	public bool ReadXmlAttribute(System.Xml.XmlAttribute attribute)
	{
		// Names are matched case-insensitively. Any unknown name returns false and leaves every
		// field unchanged. A known name with bad text sets that field to zero and returns false.
		switch (attribute.Name.ToLower())
		{
			case "deppbdcl":
				return long.TryParse(attribute.InnerText, out time);
			case "pbacmin":
				return float.TryParse(attribute.InnerText, out rate);
			case "pbacmax":
				return float.TryParse(attribute.InnerText, out offset);
			case "pbacdef":
				return float.TryParse(attribute.InnerText, out speed);
			case "dpdcl":
				return long.TryParse(attribute.InnerText, out duration);
			case "dpdcmin":
				return float.TryParse(attribute.InnerText, out weight);
			case "dpdcmax":
				return float.TryParse(attribute.InnerText, out strength);
			case "dpdcdef":
				return float.TryParse(attribute.InnerText, out angle);
			case "dbdcl":
				return long.TryParse(attribute.InnerText, out seed);
		}
		return false;
	}
	/// <summary>
	/// The base DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetTime(long value)
	{
		time = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// The base DC level.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public long GetTime()
	{
		return time;
	}
	/// <summary>
	/// min value for base DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetRate(float value)
	{
		rate = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// min value for base DC level.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public float GetRate()
	{
		return rate;
	}
	/// <summary>
	/// max value for base DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetOffset(float value)
	{
		offset = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// max value for base DC level.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public float GetOffset()
	{
		return offset;
	}
	/// <summary>
	/// default value for base DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetSpeed(float value)
	{
		speed = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// default value for base DC level.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public float GetSpeed()
	{
		return speed;
	}
	/// <summary>
	/// Peak DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetDuration(long value)
	{
		duration = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// Peak DC level.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public long GetDuration()
	{
		return duration;
	}
	/// <summary>
	/// min value for peak DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetWeight(float value)
	{
		weight = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// min value for peak DC level.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public float GetWeight()
	{
		return weight;
	}
	/// <summary>
	/// max value for peak DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetStrength(float value)
	{
		strength = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// max value for peak DC levle.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public float GetStrength()
	{
		return strength;
	}
	/// <summary>
	/// default value for peak DC level.
	/// </summary>
	/// <param name="value">The new value.</param>
	public void SetAngle(float value)
	{
		angle = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// default value for peak DC levle.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public float GetAngle()
	{
		return angle;
	}
	/// <summary>
	/// The default DC level of this <code>Keyframe</code> class instance.
	/// </summary>
	/// <param name="value">The new value</param>
	public void SetSeed(long value)
	{
		seed = value;
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}
	/// <summary>
	/// The default DC level of this <code>Keyframe</code> class instance.
	/// </summary>
	/// <returns>Return the current value.</returns>
	public long GetSeed()
	{
		return seed;
	}
	/// <summary>
	/// Give a text representation of this <code>Keyframe</code>
	/// class instance.
	/// </summary>
	/// <returns>The text representation of this instance.</returns>
	public override string ToString()
	{
		// The text shows duration as AC and time as DC.
		return string.Format("<Level AC={0} DC={1} />", this.duration, this.time);
	}
}

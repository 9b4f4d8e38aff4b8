/*
 * Extends Fixture2 with a Keyframe that holds the control parameters. Each constructor creates a
 * fresh Keyframe. The parameters are written as XML attributes after the element start and read
 * back from attributes, or from child elements for files older than 1.1. CopyTo gives copies their
 * own clone. The numbered getter and setter pairs each forward to one Keyframe property; for
 * example, the first float maps to the rate.
 */
using System;
using System.Xml;

/// <summary>
/// キーフレームの制御パラメータを持つクラス
/// </summary>
public class MeasureSetting : Fixture2
{
	public MeasureSetting(double time) : base(time)
	{
		Initialize();
	}

	public MeasureSetting(double time, string note) : base(time, note)
	{
		Initialize();
	}

	public MeasureSetting(double time, string note, string level) : base(time, note, level)
	{
		Initialize();
	}

	/// <summary>
	/// インスタンスの初期化を行います。
	/// </summary>
	private void Initialize()
	{
		settings = new Keyframe();
	}

	/// <summary>
	/// 拡張ファイル出力のためのメソッドです。
	/// </summary>
	protected void WriteSettings(XmlTextWriter writer)
	{
		// Attributes must be written right after the element start, before any child content.
		WriteXmlElementStart(writer);
		settings.WriteXmlAttributes(writer);
	}

	/// <summary>
	/// 拡張ファイルからの復元時に呼び出されるメソッドです。
	/// </summary>
	protected bool ReadSettings(XmlNode node, float version)
	{
		bool result = ReadXml(node, version);
		if (!result)
		{	// テキストなど、特殊キーフレームは特定の設定要素を持たないので下位処理抑制
			return false;
		}

		// Files older than 1.1 keep the parameters in child elements. A failed read replaces the
		// keyframe with defaults, so a partly read one is not kept. Newer files receive them
		// through ReadXmlAttribute.
		if (version < 1.1f)
		{
			if (!settings.ReadXmlElements(node))
			{	// 読み込みで破損した場合には初期化処理
				settings = new Keyframe();
			}
			return true;
		}
		return result;
	}


	/// <summary>
	/// カスタム属性を解析するメソッド
	/// </summary>
	/// <param name="attribute">カスタム属性</param>
	/// <param name="version">ファイルバージョン</param>
	/// <returns>属性の解析に成功した場合にはtrueを返す</returns>
	protected override bool ReadXmlAttribute(XmlAttribute attribute, float version)
	{
		return settings.ReadXmlAttribute(attribute);
	}

	public void SetFirstLong(long value)
	{
		settings.SetTime(value);
	}
	public long GetFirstLong()
	{
		return settings.GetTime();
	}

	public void SetFirstFloat(float value)
	{
		settings.SetRate(value);
	}
	public float GetFirstFloat()
	{
		return settings.GetRate();
	}

	public void SetSecondFloat(float value)
	{
		settings.SetOffset(value);
	}
	public float GetSecondFloat()
	{
		return settings.GetOffset();
	}
	public void SetThirdFloat(float value)
	{
		settings.SetSpeed(value);
	}
	public float GetThirdFloat()
	{
		return settings.GetSpeed();
	}

	public void SetSecondLong(long value)
	{
		settings.SetDuration(value);
	}
	public long GetSecondLong()
	{
		return settings.GetDuration();
	}

	public void SetFourthFloat(float value)
	{
		settings.SetWeight(value);
	}
	public float GetFourthFloat()
	{
		return settings.GetWeight();
	}

	public void SetFifthFloat(float value)
	{
		settings.SetStrength(value);
	}
	public float GetFifthFloat()
	{
		return settings.GetStrength();
	}

	public void SetSixthFloat(float value)
	{
		settings.SetAngle(value);
	}
	public float GetSixthFloat()
	{
		return settings.GetAngle();
	}

	public void SetThirdLong(long value)
	{
		settings.SetSeed(value);
	}
	public long GetThirdLong()
	{
		return settings.GetSeed();
	}

	/// <summary>
	/// Stores the given reference, so later changes to it through the caller or GetSettings affect
	/// this instance.
	/// </summary>
	public void SetSettings(Keyframe value)
	{
		settings = value;
	}

	public Keyframe GetSettings()
	{
		return settings;
	}

	protected override void CopyTo(Fixture2 dest)
	{
		base.CopyTo(dest);

		// Only MeasureSetting targets receive a cloned keyframe, so original and copy never share
		// one.
		if (dest is MeasureSetting)
		{
			((MeasureSetting)dest).settings = settings.Clone();
		}
	}

	#region フィールド

	private Keyframe settings;

	#endregion
}

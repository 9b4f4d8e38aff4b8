/*
 * Holds two small data types. RangeChangedEventArgs carries two flags and a start/end pair of
 * floats. TextPayload keeps a string together with a BlockKind checked against a fixed allowed
 * set, and only encodes it to an ASCII ByteMessage when Refresh runs after a change.
 */
using System;

public sealed class RangeChangedEventArgs : System.EventArgs
{
	public bool IsPrimary;
	public bool IsSecondary;
	public float StartValue;
	public float EndValue;
	
	public RangeChangedEventArgs(bool content, bool back, float val, float block)
	{
		IsPrimary = content;
		IsSecondary = back;
		StartValue = val;
		EndValue = block;
	}
}

public sealed class TextPayload : IRefreshable
{
	private string _filepath;
	private ByteMessage _LL_res;
	private BlockKind _filetype = BlockKind.COMPILED_ICON;
	/// <summary>
	/// Starts true, so the first Refresh builds the buffer.
	/// </summary>
	private bool _dirty = true;
	
	// The trivial default constructor...
	public TextPayload()
	{
		_filepath = string.Empty;
	}
	
	public TextPayload(BlockKind Type)
	{
		// Any kind that doValuesMatch rejects throws ArgumentException, here and in LoadFrom and
		// SetFormat.
		if(!doValuesMatch(Type))
		{
			throw new System.ArgumentException("The File Type is Invalid", "Invalide File Type");
		}
		_filepath = string.Empty;
		_filetype = Type;
	}
	
	public TextPayload(BlockKind Type, string FilePath)
	{
		if(!doValuesMatch(Type))
		{
			throw new System.ArgumentException("The File Type is Invalid", "Invalide File Type");
		}
		else
		{
			this._filetype = Type;
			if(FilePath != null)
				this._filepath = FilePath;
			else
				_filepath = string.Empty;
		}
	}
	
	public TextPayload(ByteMessage Resource)
	{
		LoadFrom(Resource);
	}
	
	/// <summary>
	/// Decodes the resource bytes as ASCII, where bytes above 127 become '?'. It leaves _dirty
	/// unchanged.
	/// </summary>
	public void LoadFrom(ByteMessage Resource)
	{
		if(!doValuesMatch(Resource.Type()))
		{
			throw new System.ArgumentException("The File Type is Invalid", "Invalide File Type");
		}
		System.Text.ASCIIEncoding AsciiEncoding = new System.Text.ASCIIEncoding();
		this._filepath = AsciiEncoding.GetString(Resource.GetBytes());
		this._filetype = Resource.Type();
	}
	
	private bool doValuesMatch(BlockKind type)
	{
		switch(type)
		{
			case BlockKind.COMPILED_ICON:
			case BlockKind.RAW_ICON:
			case BlockKind.WAV:
			case BlockKind.MP3:
			case BlockKind.ENTITYCONT:
			case BlockKind.BACKGROUND:
			case BlockKind.IMAGE:
			case BlockKind.COMPILED_IMAGE:
			case BlockKind.TEXT: return true;
			default: return false;
		}
	}
	
	public string GetText()
	{
		return _filepath;
	}
	
	public void SetText(string value)
	{
		if(value != null)
			_filepath = value;
		else 
			_filepath = string.Empty;
		_dirty = true;
	}
	
	public BlockKind GetFormat()
	{
		return _filetype;
	}
	
	public void SetFormat(BlockKind value)
	{
		if(!doValuesMatch(value))
		{
			throw new System.ArgumentException("The File Type is Invalid", "Invalide File Type");
		}
		_filetype = value;
		_dirty = true;
	}
	
	/// <summary>
	/// Returns null until the first Refresh.
	/// </summary>
	public ByteMessage GetBuffer()
	{
		return _LL_res;
	}
	
	/// <summary>
	/// Rebuilds only when the text or format changed, and non-ASCII characters become '?' in the
	/// buffer.
	/// </summary>
	public void Refresh()
	{
		if(_dirty)
		{
			System.Text.ASCIIEncoding AsciiEncoding = new System.Text.ASCIIEncoding();
			byte[] output = AsciiEncoding.GetBytes(this._filepath);
			_LL_res = new ByteMessage(GetFormat(), output);
			_dirty = false;
		}
	}
}

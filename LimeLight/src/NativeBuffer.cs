/*
 * Holds bytes in a managed array, and Commit copies them to unmanaged memory behind a header
 * struct whose Handle points to the copy. Data enters through ReadFrom, LoadBytes or Allocate.
 * GetHandle returns the header pointer that Commit stores, and Release frees both blocks, throwing
 * unless a Commit has run.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

internal sealed class NativeBuffer
{
	private int _intCount;
	private byte[] _aryData;

	private Boolean _intLossFlag;

	private IntPtr _ptrRawDmxFrame;

	public NativeBuffer()
	{
		Allocate(1);
	}

	public void Commit()
	{
		NativeHeader objRawData = new NativeHeader();

		objRawData.Width = GetLength();
		objRawData.Height = 0;
		objRawData.Handle = Marshal.AllocHGlobal(GetLength());
		objRawData.Stride = 0;
		for (int i = 0; i < GetLength(); i++)
		{
			Marshal.WriteByte(objRawData.Handle, i, _aryData[i]);
		}

		// Allocate
		try
		{
			_ptrRawDmxFrame = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeHeader)));
		}
		catch (Exception)
		{
			// If the header block cannot be allocated, the data block is freed so the failed
			// Commit leaves nothing allocated.
			Marshal.FreeHGlobal(objRawData.Handle);

			throw;
		}

		// Replicate
		try
		{
			Marshal.StructureToPtr(objRawData, _ptrRawDmxFrame, false);
		}
		catch (Exception)
		{
			Marshal.FreeHGlobal(objRawData.Handle);
			Marshal.FreeHGlobal(_ptrRawDmxFrame);

			throw;
		}

		_intLossFlag = true;
	}

	public void ReadFrom(TransferMessage efdBuffer)
	{
		StatusByteKind enmSTC = efdBuffer.GetStatusByte();
		int intTotal = efdBuffer.Length();

		// With a Start status byte the whole message is kept. Otherwise the first byte is dropped,
		// so a 5-byte message yields 4 bytes and a 1-byte one makes Allocate throw.
		if (enmSTC == StatusByteKind.Start)
		{
			Allocate(intTotal);

			for (int i = 0; i < GetLength(); i++)
			{
				_aryData[i] = efdBuffer.GetByte(i);
			}
		}
		else
		{
			Allocate(intTotal - 1);

			for (int i = 0; i < GetLength(); i++)
			{
				_aryData[i] = efdBuffer.GetByte(i + 1);
			}
		}
	}

	public void LoadBytes(ICollection colData)
	{
		// Parameter check

		if (colData == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580204832));
		}
		// Counts must be a multiple of four; an empty collection passes this check and returns,
		// leaving the current buffer unchanged.
		if ((colData.Count % 4) != 0)
		{
			throw new ArgumentException(StringDecoder.DecryptString(-580204813));
		}
		if (colData.Count == 0)
		{
			return;
		}

		Allocate(colData.Count);

		colData.CopyTo(_aryData, 0);
	}

	public void Release()
	{
		if (!_intLossFlag)
		{
			throw new InvalidOperationException(StringDecoder.DecryptString(-580204899));
		}

		FreeNative(_ptrRawDmxFrame);
	}

	public void FreeNative(IntPtr ptrRawFrame)
	{
		// The header is read back from the pointer so its data block can be freed before the
		// header block itself.
		Marshal.FreeHGlobal(((NativeHeader)Marshal.PtrToStructure(ptrRawFrame, typeof(NativeHeader))).Handle);
		Marshal.FreeHGlobal(ptrRawFrame);
	}

	public int GetLength()
	{
		return _intCount;
	}

	public void Allocate(int size)
	{
		if (size <= 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580204867), size, StringDecoder.DecryptString(-580204982));
		}
		_intCount = size;
		_aryData = new byte[size];
	}

	public IntPtr GetHandle()
	{
		return _ptrRawDmxFrame;
	}
}

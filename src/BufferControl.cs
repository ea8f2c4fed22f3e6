/*
 * First-in, first-out byte queue. Chunks are appended, and GetBuffer takes exactly the requested
 * count from the front across chunks, advancing each chunk's offset and dropping chunks it
 * empties.
 */
using UnityEngine;

public class BufferControl
{
	class BufferInfo
	{
		public BufferInfo(byte[] buffer, int offset = 0) { this.buffer = buffer; bufferLength = buffer.Length; this.offset = offset; }
		public byte[] buffer;
		public int bufferLength;
		public int offset;
		public int readLength { get { return bufferLength - offset; } }
	}

	System.Collections.Generic.List<BufferInfo> _buffers = new System.Collections.Generic.List<BufferInfo>();

	public void Reset()
	{
		_buffers.Clear();
	}

	public void AddBuffer(byte[] buffer, int bufferLength = -1)
	{
		// -1 means the whole array; the first bufferLength bytes are copied, so the caller may
		// reuse its array.
		if (bufferLength == -1) bufferLength = buffer.Length;
		if (bufferLength <= 0) return;

		byte[] b = new byte[bufferLength];
		System.Buffer.BlockCopy(buffer, 0, b, 0, bufferLength);
		_buffers.Add(new BufferInfo(b));
	}

	/// <summary>
	/// Keeps the caller's array itself, so it must not be changed after adding.
	/// </summary>
	public void AddBufferNoCopy(byte[] buffer)
	{
		if (buffer.Length <= 0) return;
		_buffers.Add(new BufferInfo(buffer));
	}

	public byte[] GetBuffer(int bufferLength)
	{
		// Returns null without consuming anything when fewer bytes than requested are queued.
		if (!IsHaveBuffer(bufferLength)) return null;

		int count = _buffers.Count;
		BufferInfo bufferInfo;
		int l;

		byte[] buffer = new byte[bufferLength];
		int index = 0;
		for (int i = 0; i < count; i++)
		{
			bufferInfo = _buffers[i];
			l = bufferInfo.readLength;
			// With chunks of 3 and 5 bytes and a request for 4, it copies 3 and removes the first
			// chunk, then copies 1 from the second and leaves its offset at 1.
			if (l < bufferLength)
			{
				System.Buffer.BlockCopy(bufferInfo.buffer, bufferInfo.offset, buffer, index, l);
				index += l;
				bufferLength -= l;
				_buffers.RemoveAt(i--);
			}
			else
			{
				System.Buffer.BlockCopy(bufferInfo.buffer, bufferInfo.offset, buffer, index, bufferLength);
				bufferInfo.offset += bufferLength;
				if (bufferInfo.readLength <= 0) _buffers.RemoveAt(i);
				return buffer;
			}
		}
		return null;
	}

	public int GetAllBufferLength()
	{
		int sum = 0;
		foreach (var b in _buffers) sum += b.readLength;
		return sum;
	}

	public bool IsHaveBuffer(int bufferLength)
	{
		if (bufferLength <= 0) return false;
		var sum = 0;
		foreach (var b in _buffers)
		{
			sum += b.readLength;
			if (sum >= bufferLength) return true;
		}
		return false;
	}
}

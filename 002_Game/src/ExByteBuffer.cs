/*
 * Builds and parses byte messages in one growable array. Writes append at _length. Reads advance
 * _readPos from the start of the data loaded by Prepare. ToBytes copies only the written part.
 * Integers are big-endian except in ReadUShort, and strings take fixed-width, zero-padded UTF-8
 * slots.
 */
using System;
using System.Text;

/// <summary>
/// 网络字节缓冲：按网络字节序（大端）写入和读取整数，定长字符串用 UTF-8 编码、以 0 补齐。
/// 写入后 ToBytes 取出数据；Prepare 装入收到的数据后依次读取。
/// </summary>
public class ExByteBuffer
{
    /// <summary>
    /// Starts at 1024 bytes and only grows, doubling in EnsureCapacity; it never shrinks.
    /// </summary>
    private byte[] _buffer = new byte[1024];

    /// <summary>
    /// 数据长度
    /// </summary>
    private int _length;

    /// <summary>
    /// 读取位置
    /// </summary>
    private int _readPos;

    /// <summary>
    /// 清空
    /// </summary>
    public void Reset()
    {
        // The capacity and the old bytes stay; only the counters go back to zero.
        _length = 0;
        _readPos = 0;
    }

    /// <summary>
    /// 装入要读取的数据
    /// </summary>
    public void Prepare(byte[] data, int len)
    {
        Reset();
        // Copies len bytes from the start of data; a data array shorter than len makes BlockCopy
        // throw.
        EnsureCapacity(len);
        Buffer.BlockCopy(data, 0, _buffer, 0, len);
        _length = len;
    }

    /// <summary>
    /// 数据长度
    /// </summary>
    public int getLength()
    {
        return _length;
    }

    /// <summary>
    /// 取出全部数据
    /// </summary>
    public byte[] ToBytes()
    {
        // The copy covers only the written bytes, not the spare capacity.
        byte[] bytes = new byte[_length];
        Buffer.BlockCopy(_buffer, 0, bytes, 0, _length);
        return bytes;
    }

    #region 写入

    public void WriteByte(byte value)
    {
        EnsureCapacity(_length + 1);
        _buffer[_length++] = value;
    }

    public void WriteShort(short value)
    {
        EnsureCapacity(_length + 2);
        // High byte first; for example 0x1234 is written as 0x12 then 0x34.
        _buffer[_length++] = (byte)(value >> 8);
        _buffer[_length++] = (byte)value;
    }

    public void WriteInt(int value)
    {
        EnsureCapacity(_length + 4);
        // For example 0x01020304 is written as 01 02 03 04.
        _buffer[_length++] = (byte)(value >> 24);
        _buffer[_length++] = (byte)(value >> 16);
        _buffer[_length++] = (byte)(value >> 8);
        _buffer[_length++] = (byte)value;
    }

    public void WriteUInt(uint value)
    {
        // The cast keeps the bit pattern, so 0xFFFFFFFF is written as FF FF FF FF.
        WriteInt((int)value);
    }

    public void WriteBytes(byte[] bytes)
    {
        EnsureCapacity(_length + bytes.Length);
        Buffer.BlockCopy(bytes, 0, _buffer, _length, bytes.Length);
        _length += bytes.Length;
    }

    /// <summary>
    /// 写入定长字符串：UTF-8 编码，超出截断，不足以 0 补齐
    /// </summary>
    public void WriteString(string value, uint len)
    {
        int size = (int)len;
        EnsureCapacity(_length + size);
        // A null string is written as an all-zero slot.
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
        // For example, "abc" with len 5 writes 61 62 63 followed by two zero bytes; text longer
        // than len is cut at len bytes.
        int count = Math.Min(bytes.Length, size);
        Buffer.BlockCopy(bytes, 0, _buffer, _length, count);
        // Padding is zeroed explicitly because, after a Reset, the buffer may still hold older
        // bytes at this position.
        Array.Clear(_buffer, _length + count, size - count);
        // The position always advances by the full slot width, so the next field sits at a fixed
        // offset.
        _length += size;
    }

    #endregion

    #region 读取

    public byte ReadByte()
    {
        return _buffer[_readPos++];
    }

    public short ReadShort()
    {
        // Big-endian read that mirrors WriteShort: bytes 0x12 0x34 give 0x1234.
        short value = (short)((_buffer[_readPos] << 8) | _buffer[_readPos + 1]);
        _readPos += 2;
        return value;
    }

    /// <summary>
    /// 按本机字节序读取两个字节，调用方自行转换字节序
    /// </summary>
    public ushort ReadUShort()
    {
        // BitConverter uses the host's byte order; on a little-endian host, bytes 0x12 0x34 read
        // as 0x3412.
        ushort value = BitConverter.ToUInt16(_buffer, _readPos);
        _readPos += 2;
        return value;
    }

    public int ReadInt()
    {
        // Mirrors WriteInt: bytes 01 02 03 04 read as 0x01020304.
        int value = (_buffer[_readPos] << 24) | (_buffer[_readPos + 1] << 16) | (_buffer[_readPos + 2] << 8) | _buffer[_readPos + 3];
        _readPos += 4;
        return value;
    }

    /// <summary>
    /// 读取定长字符串，到第一个 0 为止
    /// </summary>
    public string ReadString(int len)
    {
        int count = 0;
        // The scan stops at the first zero byte or after len bytes, whichever comes first.
        while (count < len && _buffer[_readPos + count] != 0)
        {
            count++;
        }
        string value = Encoding.UTF8.GetString(_buffer, _readPos, count);
        // The position moves past the whole slot, including padding, to match WriteString's fixed
        // width.
        _readPos += len;
        return value;
    }

    /// <summary>
    /// 读取定长数据块，作为字符串返回
    /// </summary>
    public string ReadBuf(int len)
    {
        return ReadString(len);
    }

    /// <summary>
    /// 读取剩余的全部数据
    /// </summary>
    public byte[] readBufs()
    {
        // Returns everything between the read position and the end of the data, then moves the
        // read position to the end.
        byte[] bytes = new byte[_length - _readPos];
        Buffer.BlockCopy(_buffer, _readPos, bytes, 0, bytes.Length);
        _readPos = _length;
        return bytes;
    }

    #endregion

    private void EnsureCapacity(int size)
    {
        if (size > _buffer.Length)
        {
            int capacity = _buffer.Length;
            while (capacity < size)
            {
                // The capacity doubles until it fits; for example 1024 needing 3000 grows to 2048
                // and then 4096.
                capacity *= 2;
            }
            // Array.Resize keeps the existing contents, so data already written survives the
            // growth.
            Array.Resize(ref _buffer, capacity);
        }
    }
}

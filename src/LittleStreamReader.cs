using System.Text;

/// <summary>
/// Reads little-endian values from a byte array: an int is 4 bytes, a bool 1, a string an int
/// length and then that many UTF-8 bytes. Reading past the end sets hasError and gives a default.
/// </summary>
public class LittleStreamReader
{
	public bool hasError;

	byte[] data;
	int pos;

	public LittleStreamReader(ref byte[] data)
	{
		this.data = data;
	}

	bool Take(int count)
	{
		if (hasError || count < 0 || pos + count > data.Length)
		{
			hasError = true;
			return false;
		}
		pos += count;
		return true;
	}

	public int ReadInt()
	{
		if (!Take(4))
			return 0;
		return data[pos - 4] | (data[pos - 3] << 8) | (data[pos - 2] << 16) | (data[pos - 1] << 24);
	}

	public bool ReadBool()
	{
		return Take(1) && data[pos - 1] != 0;
	}

	public string ReadString()
	{
		int length = ReadInt();
		if (!Take(length))
			return string.Empty;
		return Encoding.UTF8.GetString(data, pos - length, length);
	}
}

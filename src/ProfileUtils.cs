using System;

public static class ProfileUtils
{
	/// <summary>The bytes of a base64 text, or null when it isn't base64.</summary>
	public static byte[] GetBytesFromBase64(string text)
	{
		try
		{
			return Convert.FromBase64String(text);
		}
		catch (FormatException)
		{
			return null;
		}
	}
}

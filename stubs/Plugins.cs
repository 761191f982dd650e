// Stand-ins for two plug-ins: the LZF compressor (CLZF2), handing on to Deflate from
// System.IO.Compression, and the native pop-up (MobileNativeMessage), printing the message.
using System;
using System.IO;
using System.IO.Compression;

public class CLZF2
{
	public static byte[] Compress(byte[] inputBytes)
	{
		MemoryStream output = new MemoryStream();
		using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
			deflate.Write(inputBytes, 0, inputBytes.Length);
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] inputBytes)
	{
		MemoryStream output = new MemoryStream();
		using (DeflateStream deflate = new DeflateStream(new MemoryStream(inputBytes), CompressionMode.Decompress))
			deflate.CopyTo(output);
		return output.ToArray();
	}
}

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		Console.WriteLine(title + ": " + message);
	}
}

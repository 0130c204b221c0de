/*
 * Keeps a map from a product GUID to a stamp GUID that hides a Unix time, with Guid.Empty as the
 * default entry. The Ensure methods add a stamp only when the key is missing, so the first
 * recorded time is kept. The Get methods decode the stamp back to a time. Text round-trips the map
 * as one key:value line per entry in N format.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal partial class UsageTable
{
	public string Text
	{
		get
		{
			return this.Serialize();
		}
		set
		{
			this.Deserialize(value);
		}
	}

	public void EnsureDefaultStamp()
	{
		if (this.stamps.ContainsKey(Guid.Empty))
		{
			return;
		}
		this.stamps[Guid.Empty] = UsageTable.CreateStamp();
	}

	public DateTimeOffset? GetDefaultStamp()
	{
		Guid guid;
		if (this.stamps.TryGetValue(Guid.Empty, out guid))
		{
			return UsageTable.ReadStamp(guid);
		}
		return null;
	}

	public void EnsureStamp(Guid productId)
	{
		if (this.stamps.ContainsKey(productId))
		{
			return;
		}
		this.stamps[productId] = UsageTable.CreateStamp();
	}

	public DateTimeOffset? GetStamp(Guid productId)
	{
		Guid guid;
		if (this.stamps.TryGetValue(productId, out guid))
		{
			return UsageTable.ReadStamp(guid);
		}
		return null;
	}

	public string Serialize()
	{
		string result;
		using (StringWriter stringWriter = new StringWriter())
		{
			foreach (KeyValuePair<Guid, Guid> keyValuePair in this.stamps)
			{
				stringWriter.WriteLine(string.Format("{0:N}:{1:N}", keyValuePair.Key, keyValuePair.Value));
			}
			result = stringWriter.ToString();
		}
		return result;
	}

	public void Deserialize(string text)
	{
		// Replaces the whole map; null text leaves it empty.
		this.stamps.Clear();
		using (StringReader stringReader = new StringReader(text ?? string.Empty))
		{
			for (string line = stringReader.ReadLine(); line != null; line = stringReader.ReadLine())
			{
				line = line.Trim();
				string[] array = line.Split(new char[]
				{
					':'
				}, StringSplitOptions.RemoveEmptyEntries);
				// Lines with fewer than two parts or with unparsable GUIDs are skipped, and extra
				// parts are ignored. If a key repeats, its last value is kept.
				if (array.Length >= 2)
				{
					Guid guid;
					Guid guid2;
					if (Guid.TryParseExact(array[0], "N", out guid) && Guid.TryParseExact(array[1], "N", out guid2))
					{
						this.stamps[guid] = guid2;
					}
				}
			}
		}
	}

	private static Guid CreateStamp()
	{
		Guid guid = Guid.NewGuid();
		byte[] array = guid.ToByteArray();
		byte[] bytes = BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		// For each i from 0 to 7, even byte 2i of a random GUID is XORed with byte i of the Unix
		// seconds. The result is rotated left by i bits and complemented into odd byte 2i+1, and
		// the even bytes stay as the random key.
		for (int i = 0; i < 8; i++)
		{
			byte b = array[i * 2];
			b ^= bytes[i];
			b = (byte)((int)(b << i) | b >> (8 - i));
			array[i * 2 + 1] = b;
			array[i * 2 + 1] ^= byte.MaxValue;
		}
		return new Guid(array);
	}

	private static DateTimeOffset? ReadStamp(Guid stamp)
	{
		byte[] array = stamp.ToByteArray();
		byte[] array2 = new byte[8];
		// Reverses CreateStamp byte by byte: complement, rotate right by i bits, then XOR with
		// even byte 2i to rebuild byte i of the seconds.
		for (int i = 0; i < 8; i++)
		{
			byte b = array[i * 2 + 1];
			b ^= byte.MaxValue;
			b = (byte)((int)(b >> i) | b << (8 - i));
			array2[i] = (byte)((int)b ^ (int)array[i * 2]);
		}
		return new DateTimeOffset?(DateTimeOffset.FromUnixTimeSeconds(BitConverter.ToInt64(array2, 0)));
	}

	private Dictionary<Guid, Guid> stamps = new Dictionary<Guid, Guid>();
}

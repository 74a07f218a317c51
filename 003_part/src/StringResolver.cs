/*
 * Returns strings by integer id from an embedded resource, reading each one on first use and
 * caching it. On the first call, GetString opens the resource, reads a key header, and folds the
 * result of Checksum.ac into seed. For each id it then seeks to an offset computed from the id and
 * seed, reads a header word, passes the bytes to Cipher.ck, and, when flagged, expands them with
 * Decompress. The static fields hold the reader, the key material, the assembly's public key token
 * and state across calls, and they are only touched inside the lock.
 */
using System;
using System.Collections.Generic;
using System.Text;

static class StringResolver
{
	static System.IO.BinaryReader reader;
	static byte[] sharedKey;
	static short keyLength;
	static int state;
	static byte[] publicKeyToken;
	static int seed;
	/// <summary>
	/// The initial capacity 185 is the count at which GetString closes the reader.
	/// </summary>
	static readonly Dictionary<int, string> cache = new Dictionary<int, string>(185);
	[System.Runtime.CompilerServices.MethodImpl(
	  System.Runtime.CompilerServices.MethodImplOptions.NoInlining
	)]
	internal static string GetString(int id)
	{
		// The lock makes the shared reader's stream position and the cache safe across threads.
		// Once 185 entries are cached, the reader is closed and set to null, so every later lookup
		// is served from the cache.
		lock (cache)
		{
			while (true)
			{
				string value;
				if (cache.TryGetValue(id, out value))
					return value;
				int mix;
				if (reader == null)
				{
					var asm = System.Reflection.Assembly.GetExecutingAssembly();
					// state is built from a fixed series of XORs, some of which depend on the
					// caller's frame. Its final value decides later whether the token mask is
					// applied and whether the decoded text is kept.
					state = 1610370;
					var stream = asm.GetManifestResourceStream("\u2008\u2000\u2005\u2000\u200A\u2004\u2008\u2002\u2009\u2009");
					int depth = 1;
					// Skipping one frame makes frame 0 of trace the caller of GetString.
					System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(depth, false);
					state ^= 6470 | depth;
					depth--;
					var frame = trace.GetFrame(depth);
					var method = frame == null ? null : frame.GetMethod();
					state ^= depth + 128;
					var declaringType = method == null ? null : method.DeclaringType;
					if (frame == null)
						state ^= 219315;
					// known becomes true when the caller's declaring type is RuntimeMethodHandle
					// or absent, and each branch folds a different constant into state.
					bool known = declaringType == typeof(RuntimeMethodHandle);
					state ^= 160;
					if (!known)
					{
						known = declaringType == null;
						if (known)
							state ^= 219283;
					}
					if (known == (trace != null))
						state ^= 32;
					state ^= 6502 | (depth + 1);
					reader = new System.IO.BinaryReader(stream);
					// The first Int16, after the XOR, is the shared key's length. Zero means there
					// is no shared key, and the next Int16 then gives keyLength, the per-string
					// key size, where -1 means each record stores its own size.
					short length = (short)(reader.ReadInt16() ^ 18951);
					if (length == 0)
						keyLength = (short)(reader.ReadInt16() ^ 25038);
					else
						sharedKey = reader.ReadBytes(length);
					System.Reflection.AssemblyName assemblyName;
					try
					{
						// If GetName throws, the fallback parses FullName, which also carries the
						// public key token.
						assemblyName = asm.GetName();
					}
					catch
					{
						assemblyName = new System.Reflection.AssemblyName(asm.FullName);
					}
					publicKeyToken = assemblyName.GetPublicKeyToken();
					// An empty token is stored as null, so it counts as no token in the mask test
					// below.
					if (publicKeyToken != null && publicKeyToken.Length == 0)
						publicKeyToken = null;
					mix = -1190043995;
					long checksum = Checksum.ac();
					mix ^= (int)(uint)checksum;
					mix ^= 29248267;
					seed = mix;
					state = state & 268435314 ^ 6788;
				}
				else
				{
					// Later calls reuse seed, so the offset is computed without reading the header
					// again.
					mix = seed;
				}
				// The id is XORed with a constant and seed to give the byte offset of its record,
				// so a given id always lands on the same record.
				int position = id ^ 1384999328 ^ mix;
				reader.BaseStream.Position = (long)position;
				byte[] key;
				if (sharedKey != null)
					key = sharedKey;
				else
				{
					short size;
					if (keyLength == -1)
						size = (short)(reader.ReadInt16() ^ 5926 ^ position);
					else
						size = keyLength;
					// A size of 0 means the record has no key, and null is passed as the key.
					if (size == 0)
						key = null;
					else
					{
						key = reader.ReadBytes(size);
						// Each key byte is XORed with one byte of seed, cycling through its four
						// bytes from low to high: i=0 uses bits 0-7, i=1 bits 8-15, and i=4 bits
						// 0-7 again.
						for (int i = 0; i != key.Length; i++)
							key[i] ^= (byte)(seed >> ((i & 3) << 3));
					}
				}
				int header = reader.ReadInt32() ^ position ^ -1560317215 ^ mix;
				// A header of -2 marks a redirect: the next four bytes give another id, and the
				// loop restarts with it, starting again from the cache lookup.
				if (header == -2)
				{
					byte[] redirect = reader.ReadBytes(4);
					id = -1560317215 ^ mix;
					// The bytes are placed from high to low as [1][3][0][2], so redirect {a,b,c,d}
					// gives b<<24 | d<<16 | a<<8 | c before the XOR with -id.
					id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
					continue;
				}
				// The top three bits are flags and the low 29 bits are the stored byte count. For
				// example, header 0x60000010 is compressed and transient, with 16 bytes.
				bool singleByte = (header & int.MinValue) != 0;
				bool compressed = (header & (1 << 30)) != 0;
				bool transient = (header & (1 << 29)) != 0;
				header &= (1 << 29) - 1;
				byte[] data = Cipher.ck(key, reader.ReadBytes(header));
				// The mask is applied either when a token exists and state has its expected value,
				// or when there is no token and state does not.
				if ((publicKeyToken != null) != (state != 1607814))
				{
					for (int i = 0; i < header; i++)
					{
						byte tokenByte = publicKeyToken[i & 7];
						// Each byte of the first eight token bytes is rotated left by 3 before the
						// XOR; 0x81 becomes 0x0C.
						tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
						data[i] = (byte)(data[i] ^ tokenByte);
					}
				}
				int check = state - 12;
				byte[] bytes;
				int count;
				if (!compressed)
				{
					bytes = data;
					count = header;
				}
				else
				{
					// The first four bytes hold the expanded length, ordered [1][0][3][2] from
					// high to low, and expansion starts right after them at offset 4.
					count = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
					bytes = new byte[count];
					Decompress(data, 4, bytes);
				}
				// In a single-byte record, each byte becomes one char in the range 0-255; every
				// other record is decoded as UTF-16LE.
				if (singleByte && check == 1607802)
				{
					char[] chars = new char[count];
					for (int i = 0; i < count; i++)
						chars[i] = (char)bytes[i];
					value = new string(chars);
				}
				else
					value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
				// By operator precedence this is check += (127 + (check & 3)) << 5.
				check += 127 + (check & 3) << 5;
				// When check misses the expected value, the decoded text is replaced with a hex
				// string made from id and header, so the result is stable but differs instead of
				// throwing.
				if (check != 1611930)
				{
					value = (id + header ^ 936568 ^ (check & 1293)).ToString("X");
				}
				// Transient strings are not cached, so they are read again on every call and never
				// count toward 185.
				if (!transient)
				{
					value = string.Intern(value);
					cache.Add(id, value);
					if (cache.Count == 185)
					{
						// After this, an id that is not cached finds reader null and goes through
						// the opening branch again.
						reader.Close();
						reader = null;
						publicKeyToken = null;
						sharedKey = null;
					}
				}
				return value;
			}
		}
	}
	/// <summary>
	/// Expands into target until it is full. Each flag bit selects a literal byte or a
	/// back-reference of 3 to 66 bytes at a distance of up to 1023. A reference before the start of
	/// target stops decoding early.
	/// </summary>
	static void Decompress(byte[] source, int offset, byte[] target)
	{
		int position = 0;
		int flags = 0;
		int mask = 128;
		int length = target.Length;
		// Example: flags 0x04 followed by 'a', 'b', 0x00, 0x02 gives "ababa" for a target of 5.
		// Two literals come first, then a back-reference of count 3 at distance 2 that copies from
		// position 0.
		while (position < length)
		{
			// The mask walks bits 0 to 7; starting it at 128 makes the first shift reach 256 and
			// load the first flags byte.
			if ((mask = mask << 1) == 256)
			{
				mask = 1;
				flags = source[offset++];
			}
			if ((flags & mask) != 0)
			{
				int count = (source[offset] >> 2) + 3;
				// The top six bits of the first byte give the count; its low two bits and the
				// second byte form the 10-bit distance.
				int distance = (source[offset] << 8 | source[offset + 1]) & 1023;
				offset += 2;
				int from = position - distance;
				if (from < 0)
					return;
				// Copying one byte at a time lets a run read what it has just written, which
				// repeats a short pattern; the copy stops at the end of target, even in the middle
				// of a run.
				while (--count >= 0 && position < length)
					target[position++] = target[from++];
			}
			else
			{
				target[position++] = source[offset++];
			}
		}
	}
}
/// <summary>
/// The decoder of the hidden strings' encrypted resource. Neither the resource nor the decoder is in
/// the project, so they have no working body: every hidden string fails at run time.
/// </summary>
static class Cipher
{
	internal static byte[] ck(byte[] key, byte[] data)
	{
		throw new NotSupportedException("The hidden strings' decoder is not in the project.");
	}
}
/// <summary>
/// GetString folds the value of ac into seed on its first call.
/// </summary>
static class Checksum
{
	internal static long ac()
	{
		throw new NotSupportedException("The hidden strings' decoder is not in the project.");
	}
}

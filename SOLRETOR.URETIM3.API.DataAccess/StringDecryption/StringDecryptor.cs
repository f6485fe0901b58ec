/*
 * Turns numeric offsets into strings by decrypting an embedded resource once, caching the plain
 * bytes in a static field and reading a length-prefixed UTF-16 string at the offset. LoadString
 * fills the cache on first use by building an instance with a key and running Decrypt, which
 * combines each 4-byte block with a running state advanced through NextKeyStream. A Base64
 * decoder, two constant-returning helpers and a nested attribute whose constructors call
 * MarkerHost.EnsureLoaded complete the type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace StringDecryption
{
    internal class StringDecryptor
    {
        /// <summary>
        /// Shared cache of the decrypted resource; an empty array means it has not been loaded, so
        /// LoadString loads again on each call while it stays empty.
        /// </summary>
        private static byte[] decryptedData;
        private byte[] secondaryKey;
        /// <summary>
        /// Read four bytes at a time as little-endian key blocks, so its length must be a nonzero
        /// multiple of 4 or Decrypt divides by zero.
        /// </summary>
        private byte[] key;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static StringDecryptor()
        {
            decryptedData = new byte[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private StringDecryptor()
        {
        }

        /// <summary>
        /// Returns the string stored at the given offset of the decrypted string resource.
        /// </summary>
        /// <param name="offset">Offset of the length prefix of the string.</param>
        /// <returns>The decoded string, or an empty string if it cannot be read.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StringDecryptor.TagAttribute(typeof(StringDecryptor.TagAttribute.TypeArrayHolder<object>[]))]
        internal static string LoadString(int offset)
        {
            // Lazy load: only the first call, or any call while the cache is still empty, opens
            // the manifest resource and decrypts it.
            if (decryptedData.Length == 0)
            {
                using (BinaryReader reader = new BinaryReader(typeof(StringDecryptor).GetTypeInfo().Assembly.GetManifestResourceStream("CN7f6qQP3qHaFcWJat.ANMSifFnpT8dhC62A7")))
                {
                    reader.BaseStream.Position = 0L;
                    // Reads the entire stream; the cast to int limits the resource to int.MaxValue
                    // bytes.
                    byte[] encrypted = reader.ReadBytes((int) reader.BaseStream.Length);
                    byte[] primaryKey = new byte[32];
                    byte[] extraKey = new byte[16];
                    // A 32-byte key gives eight key blocks, which Decrypt cycles through.
                    decryptedData = new StringDecryptor(primaryKey, extraKey).Decrypt(encrypted);
                }
            }

            // Reads a 4-byte length in native byte order; this sits outside the try, so an offset
            // within four bytes of the end throws to the caller instead of returning "".
            int length = BitConverter.ToInt32(decryptedData, offset);
            string result;
            // A negative length or one running past the cache makes the allocation or Array.Copy
            // throw, and the catch turns that into "".
            try
            {
                byte[] bytes = new byte[length];
                Array.Copy(decryptedData, offset + 4, bytes, 0, length);
                // Encoding.Unicode is UTF-16 little-endian, so a length of 10 gives five
                // characters.
                result = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
            }
            catch
            {
                return "";
            }

            return result;
        }

        /// <summary>
        /// Creates a decryptor with the given keys.
        /// </summary>
        /// <param name="x">Key used for the key stream.</param>
        /// <param name="y">Secondary key.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StringDecryptor(byte[] x, byte[] y)
        {
            key = x;
            secondaryKey = y;
        }

        /// <summary>
        /// Decrypts the given data with the key stream derived from the key.
        /// </summary>
        /// <param name="x">Encrypted data.</param>
        /// <returns>Decrypted data.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] Decrypt(byte[] x)
        {
            if (x.Length == 0)
                return new byte[0];
            // Example: 10 bytes give two full blocks plus remainder 2, so blockCount becomes 3 and
            // the last block is partial.
            int remainder = x.Length % 4;
            int blockCount = x.Length / 4;
            byte[] output = new byte[x.Length];
            int keyBlockCount = key.Length / 4;
            // The state carries across blocks and wraps modulo 2^32, so each output block depends
            // on every block before it; blocks cannot be decrypted out of order.
            uint state = 0;
            uint keyBlock = 0;
            uint dataBlock = 0;
            if (remainder > 0)
                ++blockCount;
            uint index;
            for (int block = 0; block < blockCount; ++block)
            {
                // Key blocks repeat: with eight key blocks, data block 9 uses key block 1.
                int keyIndex = block % keyBlockCount;
                int outputIndex = block * 4;
                index = (uint) (keyIndex * 4);
                keyBlock = (uint) key[(int) index + 3] << 24 | (uint) key[(int) index + 2] << 16 | (uint) key[(int) index + 1] << 8 | key[(int) index];
                if (block == blockCount - 1 && remainder > 0)
                {
                    dataBlock = 0U;
                    uint mask = byte.MaxValue;
                    int shift = 0;
                    for (int i = 0; i < remainder; ++i)
                    {
                        if (i > 0)
                            dataBlock <<= 8;
                        // Gathers the tail bytes last-first, so for remainder 2 the value is
                        // x[len-1] << 8 | x[len-2], the same little-endian order the full blocks
                        // use.
                        dataBlock |= x[x.Length - (1 + i)];
                    }
                    state += keyBlock;
                    state += NextKeyStream(state);
                    uint decrypted = state ^ dataBlock;
                    for (int i = 0; i < remainder; ++i)
                    {
                        if (i > 0)
                        {
                            mask <<= 8;
                            shift += 8;
                        }
                        // Writes the low byte first, then moves mask and shift up by 8 for each
                        // following tail byte, so only the remainder bytes are written.
                        output[outputIndex + i] = (byte) ((decrypted & mask) >> shift);
                    }
                }
                else
                {
                    index = (uint) outputIndex;
                    dataBlock = (uint) x[(int) index + 3] << 24 | (uint) x[(int) index + 2] << 16 | (uint) x[(int) index + 1] << 8 | x[(int) index];
                    state += keyBlock;
                    state += NextKeyStream(state);
                    uint decrypted = state ^ dataBlock;
                    // Splits the result back into four bytes, lowest first, matching how dataBlock
                    // was assembled.
                    output[outputIndex] = (byte) (decrypted & byte.MaxValue);
                    output[outputIndex + 1] = (byte) ((decrypted & 65280u) >> 8);
                    output[outputIndex + 2] = (byte) ((decrypted & 16711680u) >> 16);
                    output[outputIndex + 3] = (byte) ((decrypted & 4278190080u) >> 24);
                }
            }
            return output;
        }

        /// <summary>
        /// Derives the next key stream value from the current state.
        /// </summary>
        /// <param name="x">Current state.</param>
        /// <returns>Key stream value.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint NextKeyStream(uint x)
        {
            // Only value depends on the input; a, b, c and z come from literals alone, so they are
            // the same on every call.
            uint value = x;
            uint a = 1582787682u;
            uint b = 1577548636u;
            uint c = 332884210u;
            // The uint product wraps before widening to ulong; setting the low bit keeps the
            // modulus odd and nonzero.
            ulong modulus1 = b * 1313243236u;
            modulus1 |= 1UL;
            a = (uint) (a * a % modulus1);
            uint z = (uint) (18446744073207225482UL - a);
            ulong modulus2 = a * 183835789u;
            modulus2 |= 1UL;
            b = (uint) (b * b % modulus2);
            uint rotated = (c >> 6 | c << 26) ^ a;
            uint low = rotated & 252645135u;
            c = (rotated & 4042322160u) >> 4 | low << 4;

            // Alternating shift-xor and add steps mix the bits of the state before the final
            // subtraction.
            value ^= value << 3;
            value += z;
            value ^= value << 11;
            value += b;
            value ^= value >> 27;
            value += c;
            value = ((z << 11) - a ^ b) - value;
            return value;
        }

        /// <summary>
        /// Decodes a Base64 string holding Unicode text.
        /// </summary>
        /// <param name="x">Base64 text.</param>
        /// <returns>The decoded string.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StringDecryptor.TagAttribute(typeof(StringDecryptor.TagAttribute.TypeArrayHolder<object>[]))]
        internal static string DecodeBase64String(string x)
        {
            // Throws FormatException when the text is not valid Base64, and the bytes are read as
            // UTF-16 little-endian.
            byte[] bytes = Convert.FromBase64String(x);
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        internal class TagAttribute : Attribute
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [StringDecryptor.TagAttribute(typeof(StringDecryptor.TagAttribute.TypeArrayHolder<object>[]))]
            public TagAttribute(object x)
            {
                // The argument is ignored; constructing the attribute only calls
                // MarkerHost.EnsureLoaded.
                Support.Markers.MarkerHost.EnsureLoaded();
            }

            internal class TypeArrayHolder<T>
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                public TypeArrayHolder()
                {
                    // Like the attribute constructor, this only calls MarkerHost.EnsureLoaded,
                    // whatever T is.
                    Support.Markers.MarkerHost.EnsureLoaded();
                }
            }
        }
    }
}

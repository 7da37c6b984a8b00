/*
 * Computes the 32-bit Murmur3 hash that ImageId stores. The data is read as 4-byte blocks, then up
 * to three trailing bytes are folded in, then the length is mixed in and Fmix32 spreads the bits
 * across the result.
 */
using System;

namespace Melnotro.Sch.DataModel.ImageCache
{
    /// <summary>
    /// Source: https://github.com/akkadotnet/akka.net/blob/9db2dc71d4786c89cb8bcca18bf2169512dadafa/src/core/Akka/Util/Murmur3.cs
    /// </summary>
    public class Murmur3
    {
        private const uint Seed = 135;
        private const uint C1 = 0xcc9e2d51;
        private const uint C2 = 0x1b873593;

        public static int CalculateHash(byte[] data)
        {
            return CalculateHash(data, (uint)data.Length);
        }

        /// <summary>
        /// Blocks are read with BitConverter, so their byte order follows the platform.
        /// </summary>
        public static int CalculateHash(byte[] data, uint length)
        {
            uint nblocks = length >> 2;

            var h1 = Seed;

            var position = 0;
            for (uint i = nblocks; i > 0; i--)
            {
                var k1 = BitConverter.ToUInt32(data, position);
                k1 *= C1;

                k1 = Rotl32(k1, 15);
                k1 *= C2;

                h1 ^= k1;
                h1 = Rotl32(h1, 13);
                h1 = (h1 * 5) + 0xe6546b64;
                position += 4;
            }

            // Turns the block count into the byte offset of the tail: for length 7 there is one
            // block, the offset becomes 4 and tail is 3, so bytes 6, 5 and 4 are folded in.
            nblocks <<= 2;
            var k = 0u;
            var tail = length & 0x03u;

            if (tail == 0x03)
            {
                k ^= (uint)data[2 + (int)nblocks] << 16;
            }

            if (tail >= 0x02)
            {
                k ^= (uint)data[1 + (int)nblocks] << 8;
            }
            if (tail >= 0x01)
            {
                k ^= (uint)data[(int)nblocks];
                k *= C1;
                k = Rotl32(k, 15);
                k *= C2;
                h1 ^= k;
            }

            // Mixing in the length keeps inputs that differ only in trailing zero bytes from
            // hashing alike.
            h1 ^= length;
            h1 = Fmix32(h1);

            // The unsigned result is reinterpreted as signed, so an id can be negative.
            return (int)h1;
        }

        private static uint Fmix32(uint h)
        {
            h ^= h >> 16;
            h *= 0x85ebca6b;
            h ^= h >> 13;
            h *= 0xc2b2ae35;
            h ^= h >> 16;

            return h;
        }

        /// <summary>
        /// Rotates left by r bits; only 15 and 13 are passed here.
        /// </summary>
        private static uint Rotl32(uint x, byte r)
        {
            return (x << r) | (x >> (32 - r));
        }
    }
}

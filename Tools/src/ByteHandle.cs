/*
 * Converts between integers, strings and byte arrays. IntToArByte writes the low byte first, while
 * LongToArByte and BytesToLong use the high byte first and round-trip with each other.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace Tools
{
    public static class ByteHandle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SubArByte(this byte[] arByte, int inStart, int inLenght)
        {
            // Array.Copy throws when inStart plus inLenght runs past the end of arByte.
            byte[] arrNewByte = new byte[inLenght];

            Array.Copy(arByte, inStart, arrNewByte, 0, inLenght);

            return arrNewByte;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long ArByteToLong(byte[] arByte)
        {
            return Convert.ToInt64(BitConverter.ToString(arByte).Replace(Constant.Hyphen, string.Empty), 16);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] IntToArByte(int inInt, int inLength)
        {
            byte[] arByte = new byte[inLength];

            // Low byte first: 0x01020304 gives 04 03 02 01. inLength must be at least 4 or the
            // indexing throws; any bytes past the fourth stay zero.
            arByte[0] = (byte)inInt;
            arByte[1] = (byte)(inInt >> 8);
            arByte[2] = (byte)(inInt >> 0x10);
            arByte[3] = (byte)(inInt >> 0x18);

            return arByte;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] IntToArByte(int inInt)
        {
            return IntToArByte(inInt, 4);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] StringToArByte(string strString)
        {
            return Encoding.Default.GetBytes(strString);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CharToArByte(char cChar)
        {
            return new byte[1] { Convert.ToByte(cChar) };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] LongToArByte(long lonLong)
        {
            // HostToNetworkOrder reverses the bytes on little-endian hosts, so the result is high
            // byte first on any host: 258 gives 00 00 00 00 00 00 01 02.
            return BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(lonLong));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long BytesToLong(byte[] arByte)
        {
            string strByteToString = string.Empty;

            foreach (byte byt in arByte)
            {
                // Each byte becomes two hex digits, high byte first: {0x01, 0x02} gives "0102",
                // which is 258. More than eight bytes overflow Convert.ToInt64.
                strByteToString += Convert.ToString(byt, 16).PadLeft(2, '0');
            }
            if (strByteToString.Equals(string.Empty))
            {
                return 0;
            }
            return Convert.ToInt64(strByteToString, 16);
        }
    }
}

/*
 * Supplies the 8-byte DES key and IV that EncodeProvider.Encode sets. Each getter builds a new
 * array, so a caller that changes the returned bytes leaves later reads untouched.
 */
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// The DES key and IV of encrypted logs.
    /// </summary>
    public static class WebConfig
    {
        public static byte[] FileKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new byte[] { 0x53, 0x65, 0x63, 0x4C, 0x6F, 0x67, 0x4B, 0x31 }; }
        }

        public static byte[] FileIV
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new byte[] { 0x4C, 0x6F, 0x67, 0x49, 0x56, 0x30, 0x37, 0x21 }; }
        }
    }
}

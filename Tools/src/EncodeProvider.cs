using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// Encrypts log bytes with DES, WebConfig's key and IV: the stream LogDecode reads back.
    /// </summary>
    public static class EncodeProvider
    {
        /// <summary>
        /// The name of the encrypting method, for callers that find it by reflection.
        /// </summary>
        public const string DefaultMethod = nameof(EncodeProvider.Encode);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Encode(byte[] arByte)
        {
            DESCryptoServiceProvider desSP = new DESCryptoServiceProvider();
            desSP.Key = WebConfig.FileKey;
            desSP.IV = WebConfig.FileIV;
            using (MemoryStream msEncode = new MemoryStream())
            {
                using (CryptoStream csEncode = new CryptoStream(msEncode, desSP.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    csEncode.Write(arByte, 0, arByte.Length);
                }
                return msEncode.ToArray();
            }
        }
    }
}

/*
 * Decrypts a DES-encrypted log file into a plain copy. Decode opens the source, creates the target
 * and pulls the bytes through the CryptoStream from OpenDecode, which uses the key and IV from
 * WebConfig.
 */
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// 解码文件
    /// </summary>
    public class LogDecode
    {
        /// <summary>
        /// 解码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Decode(string strEncodeFile, string strDecodeFile)
        {
            using (FileStream fsEncode = File.OpenRead(strEncodeFile))
            {
                // File.Create replaces any existing file at strDecodeFile.
                using (FileStream fsDecode = File.Create(strDecodeFile))
                {
                    using (CryptoStream csDecode = LogDecode.OpenDecode(fsEncode))
                    {
                        int count; byte[] buffer = new byte[32768];
                        // Reads in 32 KB blocks until the decrypted stream is exhausted. A wrong
                        // key or damaged input can throw a CryptographicException at the end,
                        // after part of the output has already been written.
                        while ((count = csDecode.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fsDecode.Write(buffer, 0, count);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A stream of the decrypted bytes of the encrypted log in stEncode. Closing it closes stEncode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CryptoStream OpenDecode(Stream stEncode)
        {
            DESCryptoServiceProvider desSP = new DESCryptoServiceProvider();
            desSP.Key = WebConfig.FileKey;
            desSP.IV = WebConfig.FileIV;
            return new CryptoStream(stEncode, desSP.CreateDecryptor(), CryptoStreamMode.Read);
        }
    }
}

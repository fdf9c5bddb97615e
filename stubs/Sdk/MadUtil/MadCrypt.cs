// Small working replacement for MadUtil.MadCrypt: AES-256-CBC with a random IV, as text that survives a
// form body unescaped. No UnityEngine dependency: the game server stand-in compiles this same file.
//
// Format: Base64Url(IV || ciphertext) with '-' and '_' for '+' and '/', and no '=' padding, so SelreDexRest
// can put it raw into "application/x-www-form-urlencoded" (no '+', '/', '=', '&' or '%' in it).
// Key: SHA-256 of the UTF-8 key string (32 bytes, AES-256). Padding: PKCS7. Text: UTF-8.
// ivSize: the callers pass 32, but AES's block (and so its CBC IV) is 16 bytes whatever the key size;
// the IV is always 16 random bytes and ivSize is only checked to be positive.
using System;
using System.Security.Cryptography;
using System.Text;

namespace MadUtil
{
    public static class MadCrypt
    {
        /// <summary>The IV length actually used (AES block size), whatever ivSize asks for.</summary>
        public const int AesIvBytes = 16;

        public static string AESEncrypt256(string text, string key, int ivSize)
        {
            CheckIvSize(ivSize);
            byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
            byte[] iv = RandomNumberGenerator.GetBytes(AesIvBytes);
            byte[] cipher;
            using (Aes aes = CreateAes(key))
            {
                cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
            }
            byte[] all = new byte[iv.Length + cipher.Length];
            Buffer.BlockCopy(iv, 0, all, 0, iv.Length);
            Buffer.BlockCopy(cipher, 0, all, iv.Length, cipher.Length);
            return ToBase64Url(all);
        }

        /// <summary>
        /// Reverses AESEncrypt256. Also reads standard Base64 and padded text, and a space where a '+'
        /// was (what form decoding makes of it). Throws FormatException on text that is not such a value,
        /// CryptographicException when the key does not match.
        /// </summary>
        public static string AESDecrypt256(string text, string key, int ivSize)
        {
            CheckIvSize(ivSize);
            if (text == null) throw new ArgumentNullException("text");
            byte[] all = FromBase64Url(text.Trim());
            if (all.Length < AesIvBytes + 16 || (all.Length - AesIvBytes) % 16 != 0)
                throw new FormatException("MadCrypt: not an encrypted value (length " + all.Length + ")");
            byte[] iv = new byte[AesIvBytes];
            Buffer.BlockCopy(all, 0, iv, 0, AesIvBytes);
            using (Aes aes = CreateAes(key))
            {
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(all, AesIvBytes, all.Length - AesIvBytes), iv, PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }

        static void CheckIvSize(int ivSize)
        {
            if (ivSize <= 0) throw new ArgumentOutOfRangeException("ivSize", "MadCrypt: ivSize must be positive");
        }

        static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
            return aes;
        }

        static string ToBase64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        static byte[] FromBase64Url(string s)
        {
            string b = s.Replace(' ', '+').Replace('-', '+').Replace('_', '/').TrimEnd('=');
            switch (b.Length % 4)
            {
                case 2: b += "=="; break;
                case 3: b += "="; break;
                case 1: throw new FormatException("MadCrypt: bad Base64 length");
            }
            return Convert.FromBase64String(b);
        }
    }
}

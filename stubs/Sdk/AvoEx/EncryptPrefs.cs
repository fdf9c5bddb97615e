// Small working replacement for AvoEx.EncryptPrefs: typed values kept in UnityEngine.PlayerPrefs, encrypted.
// Each entry is stored as a PlayerPrefs string under "EP_" + hex SHA-256 of (app key, key) (the plain key
// never appears in the prefs file), holding MadCrypt.AESEncrypt256 of "key\nvalue" with the fixed app key
// below (AES-256, random IV, Base64). The value text is invariant-culture. A Get whose entry is missing,
// unreadable, made for another key (moved by hand) or of another type returns the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace AvoEx
{
    public static class EncryptPrefs
    {
        const string AppKey = "zzangmaker/AvoEx.EncryptPrefs/2017";
        const int IvSize = 16;

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s = Read(key);
            int v;
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Write(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string s = Read(key);
            float v;
            return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Write(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string s = Read(key);
            return s ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Write(key, value ?? string.Empty);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string s = Read(key);
            if (s == "1") return true;
            if (s == "0") return false;
            return defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            Write(key, value ? "1" : "0");
        }

        static string StoredKey(string key)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(AppKey + "\n" + key));
            return "EP_" + Convert.ToHexString(hash);
        }

        static void Write(string key, string value)
        {
            if (key == null) throw new ArgumentNullException("key");
            PlayerPrefs.SetString(StoredKey(key), MadUtil.MadCrypt.AESEncrypt256(key + "\n" + value, AppKey, IvSize));
        }

        static string Read(string key)
        {
            if (key == null) return null;
            string stored = PlayerPrefs.GetString(StoredKey(key), string.Empty);
            if (string.IsNullOrEmpty(stored)) return null;
            string plain;
            try
            {
                plain = MadUtil.MadCrypt.AESDecrypt256(stored, AppKey, IvSize);
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return null;
            }
            string prefix = key + "\n";
            return plain.StartsWith(prefix, StringComparison.Ordinal) ? plain.Substring(prefix.Length) : null;
        }
    }
}

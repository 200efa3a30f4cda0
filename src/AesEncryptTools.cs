using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES (CBC, PKCS7) over the save bytes with a fixed key and IV.
/// </summary>
public static class AesEncryptTools
{
    public static byte[] AesEncrypt(byte[] data, string key, string iv)
    {
        using (Aes aes = CreateAes(key, iv))
        using (ICryptoTransform transform = aes.CreateEncryptor())
        {
            return transform.TransformFinalBlock(data, 0, data.Length);
        }
    }

    public static byte[] AesDecrypt(byte[] data, string key, string iv)
    {
        using (Aes aes = CreateAes(key, iv))
        using (ICryptoTransform transform = aes.CreateDecryptor())
        {
            return transform.TransformFinalBlock(data, 0, data.Length);
        }
    }

    static Aes CreateAes(string key, string iv)
    {
        Aes aes = Aes.Create();
        // The strings' UTF-8 bytes, zero-padded or truncated to 32 bytes (key) and 16 bytes (IV).
        aes.Key = ToFixedLength(key, 32);
        aes.IV = ToFixedLength(iv, 16);
        return aes;
    }

    static byte[] ToFixedLength(string str, int length)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        Array.Resize(ref bytes, length);
        return bytes;
    }
}

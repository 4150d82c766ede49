/*
 * Generates a per-session AES key and encrypts or decrypts text with it. AfreshAesEncrypt draws a
 * random ten-character string and hashes it with MD5. It splits the 32-character lowercase hex
 * digest into a 16-character key and a 16-character IV, both held in static fields. Encrypt and
 * Decrypt then run AES-128 in CBC mode with PKCS7 padding on that shared state, producing or
 * accepting Base64 text. AfreshAesEncrypt must run first, because until then the key and IV are
 * null.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

public class AESHelper
{
    /// <summary>
    /// Holds ASCII hex characters, so UTF-8 encoding yields exactly 16 bytes, which matches the
    /// 128-bit key and block size.
    /// </summary>
    static string PublicKey;
    static string Iv;
    /// <summary>
    /// The 62 characters from which each random UInt32 picks one, by taking it modulo the length.
    /// </summary>
    const string _encryptionStr = "abcdefghijklmnopqrstuvwxyz0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public static string appData { get; private set; }

    public static string AfreshAesEncrypt()
    {
        // Reset so that the loop builds a fresh ten-character value instead of appending to the
        // previous one.
        appData = string.Empty;
        int index;

        //产生十位随机英文数字拼装字符串作为AES秘钥
        using (RandomNumberGenerator ran = RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < 10; i++)
            {
                ran.GetBytes(buffer);
                // Example: a UInt32 of 125 gives 125 % 62 = 1, which selects 'b'.
                index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)_encryptionStr.Length);
                appData += _encryptionStr[index];
            }
        }
        //将AES秘钥进行MD5加密获取PublicKey/Iv
        string md5Data = GetMD5Hash(appData).ToLower();
        // The first 16 hex characters of the digest become the key, and Remove(0, 16) leaves the
        // last 16 for the IV.
        PublicKey = md5Data.Substring(0, 16);
        Iv = md5Data.Remove(0, 16);

        return appData;
    }

    public static string GetMD5Hash(string input)
    {
        using (MD5 md5 = MD5.Create())
        {
            // ASCII is sufficient here because AfreshAesEncrypt only passes letters and digits.
            byte[] bytes = Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(bytes);

            StringBuilder hex = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "X2" emits two uppercase hex digits per byte, so a 16-byte MD5 hash becomes 32
                // characters.
                hex.Append(hash[i].ToString("X2"));
            }
            return hex.ToString();
        }
    }

    public static string Encrypt(string str)
    {
        return EncodeAES(str, PublicKey, Iv);
    }

    public static string Decrypt(string str)
    {
        return DecodeAES(str, PublicKey, Iv);
    }

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="text">加密文本</param>
    /// <param name="key">ASE KEY</param>
    /// <param name="iv">ASE IV</param>
    /// <returns></returns>
    static string EncodeAES(string text, string key, string iv)
    {
        RijndaelManaged aes = new RijndaelManaged();//实例化加/解密类对象
        aes.Mode = CipherMode.CBC;//设置加密模式
        aes.Padding = PaddingMode.PKCS7;//设置数据补全方式
        aes.KeySize = 128;//设置密钥大小
        aes.BlockSize = 128;//设置数据分块加密大小

        byte[] bytes = Encoding.UTF8.GetBytes(key);
        byte[] array = new byte[16];
        int keyLenght = bytes.Length;
        // Keys longer than 16 bytes are truncated, and shorter ones stay zero-padded in the fresh
        // array.
        if (keyLenght > array.Length)
        {
            keyLenght = array.Length;
        }
        Array.Copy(bytes, array, keyLenght);

        aes.Key = array;//使用指定秘钥
        // The IV bytes are not resized, so the IV string must encode to exactly 16 bytes or the
        // assignment throws.
        aes.IV = Encoding.UTF8.GetBytes(iv);//使用指定偏移量
        ICryptoTransform transform = aes.CreateEncryptor();//开启加密
        byte[] plainBytes = Encoding.UTF8.GetBytes(text);//获取要加密的字符
        return Convert.ToBase64String(transform.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="text">解密文本</param>
    /// <param name="key">ASE KEY</param>
    /// <param name="iv">ASE IV</param>
    /// <returns></returns>
    static string DecodeAES(string text, string key, string iv)
    {
        RijndaelManaged aes = new RijndaelManaged();//实例化加/解密类对象
        aes.Mode = CipherMode.CBC;//设置加密模式
        aes.Padding = PaddingMode.PKCS7;//设置数据补全方式
        aes.KeySize = 128;//设置密钥大小
        aes.BlockSize = 128;//设置数据分块加密大小

        // FromBase64String throws on text that is not valid Base64, and TransformFinalBlock throws
        // if the padding does not check out under the current key.
        byte[] Encrypted = Convert.FromBase64String(text);
        byte[] bytes = Encoding.UTF8.GetBytes(key);
        byte[] array = new byte[16];
        int keyLenght = bytes.Length;
        if (keyLenght > array.Length)
        {
            keyLenght = array.Length;
        }
        Array.Copy(bytes, array, keyLenght);

        aes.Key = array;
        aes.IV = Encoding.UTF8.GetBytes(iv);
        ICryptoTransform transform = aes.CreateDecryptor();
        byte[] decrypted = transform.TransformFinalBlock(Encrypted, 0, Encrypted.Length);
        return Encoding.UTF8.GetString(decrypted);
    }

}

using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Public-key encryption with a key pair made once and held here: encrypt with the public key to
/// Base64, decrypt with the private one.
/// </summary>
public class RSA
{
    private static readonly System.Security.Cryptography.RSA _key = System.Security.Cryptography.RSA.Create(2048);

    public static string RasEncrypt(string text)
    {
        byte[] data = _key.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.OaepSHA256);
        return Convert.ToBase64String(data);
    }

    public static string RsaDecrypt(string cipher)
    {
        byte[] data = _key.Decrypt(Convert.FromBase64String(cipher), RSAEncryptionPadding.OaepSHA256);
        return Encoding.UTF8.GetString(data);
    }
}

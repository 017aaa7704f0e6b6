using System;
using System.Security.Cryptography;
using System.Text;

public class Md5
{
    /// <summary>
    /// The MD5 of the string's UTF-8 bytes, as lowercase hex.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hashBytes = MD5.Create().ComputeHash(new UTF8Encoding().GetBytes(strToEncrypt));
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i += 1)
        {
            hashString += hashBytes[i].ToString("x2");
        }
        return hashString;
    }
}

/*
 * Computes MD5 hashes as lowercase hex strings; the string overload encodes as UTF-8 and passes
 * the bytes to the byte overload.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 工具
/// </summary>
public static class MD5Util
{
    /// <summary>
    /// 字符串（UTF-8）的 MD5，32 位十六进制
    /// </summary>
    public static string GetMD5HashFromString(string str)
    {
        return GetMD5HashFromBytes(Encoding.UTF8.GetBytes(str));
    }

    /// <summary>
    /// 数据的 MD5，32 位小写十六进制
    /// </summary>
    public static string GetMD5HashFromBytes(byte[] bytes)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            for (int i = 0; i < hash.Length; i++)
            {
                // x2 writes each byte as two lowercase hex digits, so 10 becomes 0a and 16 hash
                // bytes give 32 characters.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}

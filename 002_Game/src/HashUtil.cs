using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 哈希算法工具类
/// </summary>
public class HashUtil
{
    /// <summary>
    /// 获取文件内容的哈希值 如游戏更新中需判断文件下载是否完毕 计算文件内容哈希 判断下载文件的完整性 防止中断
    /// /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetHashByFilePath(string path)
    {
        // Get closes this stream; FileShare.Read still lets other readers open the file meanwhile.
        return Get(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
    }

    /// <summary>
    /// 获取数据流的哈希值
    /// </summary>
    /// <param name="fs"></param>
    /// <returns></returns>
    public static string Get(Stream fs)
    {
        // Uses the runtime's default algorithm; stored and computed hashes must use the same one.
        HashAlgorithm hashAlgorithm = HashAlgorithm.Create();

        byte[] cbHashBytes = hashAlgorithm.ComputeHash(fs);
        // Closes the caller's stream, so it cannot be read again afterward.
        fs.Close();

        return ToHexString(cbHashBytes);
    }

    /// <summary>
    /// 获取字符串的哈希值
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string Get(string s)
    {
        byte[] cbBytes = Encoding.UTF8.GetBytes(s);
        return Get(cbBytes);
    }

    /// <summary>
    /// 获取 bytes 数组的哈希值
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string Get(byte[] data)
    {
        HashAlgorithm hashAlgorithm = HashAlgorithm.Create();

        byte[] cbHashBytes = hashAlgorithm.ComputeHash(data);
        return ToHexString(cbHashBytes);

    }

    /// <summary>
    /// 转换字节为16进制
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static string ToHexString(byte[] bytes)
    {
        string hexString = string.Empty;
        if (bytes != null)
        {
            StringBuilder strB = new StringBuilder();
            for (int iter = 0; iter < bytes.Length; iter++)
            {
                strB.Append(bytes[iter].ToString("X2"));
            }
            // X2 gives uppercase pairs, lowered here: bytes {0x0A, 0xFF} give "0aff". Null input
            // returns an empty string.
            hexString = strB.ToString().ToLower();
        }
        return hexString;
    }
}

/*
 * Prepares files for shipping and reads them back: selected asset files are copied into an output
 * tree and either XOR-masked throughout or scrambled at a few fixed offsets, and text files can be
 * replaced by Base64-encoded GZip data. The byte transforms work on the array they are given and
 * return it, and since each one is an XOR, applying the same transform again restores the input.
 * EncryptEndCopyAssetBundle walks a directory tree, chooses a transform per file name through
 * IsEncryptForStream, and also renames most bundles to an MD5-based name.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.Compression;

/// <summary>
/// 加密工具类
/// </summary>
public class PackTool
{
    private static PackTool _instance;
    /// <summary>
    /// Created on first access; every other member is static and does not use the instance.
    /// </summary>
    public static PackTool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PackTool();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The prefix match is on the bare file name, so callers pass file.Name rather than a full
    /// path.
    /// </summary>
    public static bool IsEncryptForStream(string fileName)
    {
        if (fileName.StartsWith("config.") || fileName.StartsWith("uipackages."))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 加密单个文件
    /// </summary>
    public static void EncryptOneFile(string filePath)
    {
        // The file is overwritten in place; running this twice on the same file restores the
        // original bytes.
        byte[] bytes = File.ReadAllBytes(filePath);
        bytes = PackTool.SimpleEncrypt(bytes);
        File.WriteAllBytes(filePath, bytes);
    }
    static byte[] EncryptForStream(byte[] bytes)
    {
        // Masks every byte in place with XOR_KEY, so a second pass gives back the input.
        for (var i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)(bytes[i] ^ XOR_KEY);
        }
        return bytes;
    }
    /// <summary>
    /// 简单加密方式
    /// </summary>
    /// <param name="bytes">需加密的数据</param>
    /// <param name="isEncrypt">是否是加密，否则为解密</param>
    /// <returns>返回处理后的内容</returns>
    public static byte[] SimpleEncrypt(byte[] bytes, bool isEncrypt = true)
    {
        // 加密
        bytes = GetNewByte(bytes, 30, isEncrypt);
        // Each call touches one byte; for data of 30 bytes or fewer none of the offsets exists and
        // the array comes back unchanged, and data of 50 bytes has only offsets 30 to 45 changed.
        bytes = GetNewByte(bytes, 35, isEncrypt);
        bytes = GetNewByte(bytes, 40, isEncrypt);
        bytes = GetNewByte(bytes, 45, isEncrypt);
        bytes = GetNewByte(bytes, 100, isEncrypt);
        bytes = GetNewByte(bytes, 105, isEncrypt);
        bytes = GetNewByte(bytes, 110, isEncrypt);
        bytes = GetNewByte(bytes, 115, isEncrypt);

        return bytes;
    }

    static byte[] GetNewByte(byte[] bytes, int index, bool isEncrypt)
    {
        // Decryption applies the two masks in the opposite order from encryption, so one scheme
        // both encrypts and decrypts.
        if (bytes.Length > index)
        {
            if (!isEncrypt)
            {
                bytes = GetNewByte1(bytes, index);
            }
            bytes = GetNewByte2(bytes, index);
            if (isEncrypt)
            {
                bytes = GetNewByte1(bytes, index);
            }
        }
        return bytes;
    }

    static byte[] GetNewByte1(byte[] bytes, int index)
    {
        // Every offset used by SimpleEncrypt has its own entry; any other offset falls through to
        // the final default.
        char keyChar = GetNewByteKey1(index);
        bytes[index] = (byte)(bytes[index] ^ keyChar);
        return bytes;
    }
    static char GetNewByteKey1(int index)
    {
        if(index == 30)
        {
            return '^';
        }
        else if (index == 35)
        {
            return '~';
        }
        else if (index == 40)
        {
            return '@';
        }
        else if (index == 45)
        {
            return 'q';
        }
        else if (index == 100)
        {
            return 'u';
        }
        else if (index == 105)
        {
            return 'K';
        }
        else if (index == 110)
        {
            return '*';
        }
        else if (index == 115)
        {
            return '#';
        }
        return 's';
    }
    static byte[] GetNewByte2(byte[] bytes, int index)
    {
        char keyChar = GetNewByteKey2(index);
        bytes[index] = (byte)(bytes[index] ^ keyChar);
        return bytes;
    }

    static char GetNewByteKey2(int index)
    {
        // In the odd branch index % 2 is always 1 and in the even branch always 0, so only one
        // element of each table is ever used: offsets 35, 45, 105 and 115 take Define.oooo, and
        // 30, 40, 100 and 110 take keyTable.
        if (index % 2 != 0)
        {
            return Define.oooo[index % 2];
        }
        else
        {
            return keyTable[index % 2];
        }
    }

    /// <summary>
    /// Returns a new array one byte longer, e.g. [a, b] becomes [newByte, a, b]; Array.Copy handles
    /// the overlapping shift within the same array correctly.
    /// </summary>
    static byte[] AddByteToBeginning(byte[] bytes, byte newByte)
    {
        // 调整数组大小
        Array.Resize(ref bytes, bytes.Length + 1);

        // 所有元素向后移动一位
        Array.Copy(bytes, 0, bytes, 1, bytes.Length - 1);

        // 在第一个位置放入新的字节
        bytes[0] = newByte;

        return bytes;
    }

    /// <summary>
    /// 异或掩码
    /// </summary>
    const byte XOR_KEY = 0x27;

    /// <summary>
    /// 压缩目录下所有文件
    /// </summary>
    /// <param name="path"></param>
    public static void CompressAllFiles(string path)
    {
        // Every file under the tree is read as UTF-8 text and replaced by the Base64 text of its
        // GZip data; DecompressString gives the text back.
        foreach (var item in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories))
        {
            string str = File.ReadAllText(item, System.Text.Encoding.UTF8);
            str = CompressString(str);
            File.WriteAllText(item, str, System.Text.Encoding.UTF8);
        }
    }

    /// <summary>
    /// 压缩字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string CompressString(string str)
    {
        // Base64 makes the binary GZip output storable as text.
        return Convert.ToBase64String(Compress(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(str)));
    }

    /// <summary>
    /// 解压缩字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string DecompressString(string str)
    {
        byte[] bytes = Decompress(Convert.FromBase64String(str));
        return System.Text.Encoding.GetEncoding("UTF-8").GetString(bytes);
    }

    /// <summary>
    /// 采用GZip压缩
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] Compress(byte[] data)
    {
        try
        {
            Stream s = new MemoryStream();
            // leaveOpen is true so closing zipStream flushes the GZip footer into s without
            // closing it, which lets s be read back afterwards.
            Stream zipStream = new GZipStream(s, CompressionMode.Compress, true);
            zipStream.Write(data, 0, data.Length);
            zipStream.Close();
            byte[] compressed = new byte[s.Length];
            s.Position = 0;
            s.Read(compressed, 0, compressed.Length);
            s.Close();
            return compressed;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 采用GZip解压
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] Decompress(byte[] data)
    {
        try
        {
            MemoryStream msSource = new MemoryStream(data);
            GZipStream gzipStream = new GZipStream(msSource, CompressionMode.Decompress, true);
            MemoryStream msDest = new MemoryStream();
            byte[] buffer = new byte[4096];
            // Reads 4096-byte chunks until Read returns 0 at the end of the compressed stream.
            while (true)
            {
                int bytesRead = gzipStream.Read(buffer, 0, buffer.Length);
                if (bytesRead <= 0)
                {
                    break;
                }
                else
                {
                    msDest.Write(buffer, 0, bytesRead);
                }
            }
            gzipStream.Close();
            msSource.Close();
            msDest.Position = 0;
            buffer = msDest.ToArray();
            msDest.Close();
            return buffer;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Recursively copies files and subfolders; a missing source still returns true, and any
    /// exception, including CopyTo refusing an existing file when overwriteexisting is false, makes
    /// it return false.
    /// </summary>
    public static bool CopyDirectory(string SourcePath, string DestinationPath, bool overwriteexisting)
    {
        bool ret = false;
        try
        {
            // A trailing backslash is added so file and folder names can be appended by plain
            // concatenation.
            SourcePath = SourcePath.EndsWith("\\") ? SourcePath : SourcePath + "\\";
            DestinationPath = DestinationPath.EndsWith("\\") ? DestinationPath : DestinationPath + "\\";

            ret = true;
            if (Directory.Exists(SourcePath))
            {
                if (Directory.Exists(DestinationPath) == false)
                {
                    Directory.CreateDirectory(DestinationPath);
                }
                foreach (string fileName in Directory.GetFiles(SourcePath))
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    fileInfo.CopyTo(DestinationPath + fileInfo.Name, overwriteexisting);
                }
                foreach (string drectoryName in Directory.GetDirectories(SourcePath))
                {
                    DirectoryInfo dirinfo = new DirectoryInfo(drectoryName);
                    if (CopyDirectory(drectoryName, DestinationPath + dirinfo.Name, overwriteexisting) == false)
                    {
                        ret = false;
                    }
                }
            }
        }
        catch (Exception)
        {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// Same recursive walk as CopyDirectory, but only .ab bundles, the channel file and the two
    /// named .bytes files are copied; errors are logged and give false.
    /// </summary>
    public static bool EncryptEndCopyAssetBundle(string SourcePath, string DestinationPath, string channel)
    {
        bool ret;
        try
        {
            SourcePath = SourcePath.EndsWith("\\") ? SourcePath : SourcePath + "\\";
            DestinationPath = DestinationPath.EndsWith("\\") ? DestinationPath : DestinationPath + "\\";

            ret = true;
            if (Directory.Exists(SourcePath))
            {
                if (Directory.Exists(DestinationPath) == false)
                {
                    Directory.CreateDirectory(DestinationPath);
                }
                foreach (string fileName in Directory.GetFiles(SourcePath))
                {
                    FileInfo file = new FileInfo(fileName);
                    string suffix = file.Name;

                    if (suffix.EndsWith(".ab") || suffix == channel || suffix == "package_name.bytes" || suffix == "assetbundls_size.bytes")
                    {
                        byte[] bytes = File.ReadAllBytes(fileName);
                        // The channel file is copied as is; config. and uipackages. files are
                        // masked throughout, and all others are scrambled at fixed offsets.
                        if (suffix != channel)
                        {
                            if (IsEncryptForStream(suffix))
                            {
                                bytes = EncryptForStream(bytes);
                            }
                            else
                            {
                                bytes = PackTool.SimpleEncrypt(bytes);
                            }
                        }
                        string destFileName = fileName.Replace(SourcePath, DestinationPath);
                        // Bundles other than the two map bundles are written under the MD5 of
                        // their file name plus ".ab".
                        if (suffix.EndsWith(".ab") && suffix != "assetsmap_bytes.ab" && suffix != "variantsmap_bytes.ab")
                        {
                            suffix = AssetBundles.AssetBundleUtility.MD5(suffix) + ".ab";
                            destFileName = destFileName.Replace(file.Name, suffix);
                        }
                        File.WriteAllBytes(destFileName, bytes);
                    }
                }
                foreach (string drectoryName in Directory.GetDirectories(SourcePath))
                {
                    DirectoryInfo dirinfo = new DirectoryInfo(drectoryName);
                    if (EncryptEndCopyAssetBundle(drectoryName, DestinationPath + dirinfo.Name, channel) == false)
                    {
                        ret = false;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex.Message);
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// Read only in GetNewByteKey2, which uses its first element.
    /// </summary>
    static char[] keyTable = new char[] { 'K', 'E', 'Y', 'K', 'E', 'Y' };
}

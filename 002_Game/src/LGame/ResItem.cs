namespace LGame
{
    /// <summary>
    /// 资源清单里的一个文件
    /// </summary>
    public class ResItem
    {
        /// <summary>
        /// 文件名（AssetBundle 为 MD5 名）
        /// </summary>
        public string name;

        /// <summary>
        /// 文件内容的 MD5
        /// </summary>
        public string md5;

        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public long size;
    }
}

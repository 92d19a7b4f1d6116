
/// <summary>
/// 资源包加密用的定义。oooo 是加密密钥的一部分，不在本工程的代码里，这里不提供：
/// 用到它的 PackTool 加解密（只在读取加密的资源包时）会失败。
/// </summary>
public static class Define
{
    public static readonly string oooo;
}

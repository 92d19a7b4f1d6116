/*
 * Two nested Byte1024 fields make this struct 2048 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte2048
    {
#pragma warning disable 169
        #region field
        private Byte1024 a1;
        private Byte1024 a2;
        #endregion
#pragma warning restore 169
    }
}

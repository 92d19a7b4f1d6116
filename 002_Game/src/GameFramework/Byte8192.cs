/*
 * Two nested Byte4096 fields make this struct 8192 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte8192
    {
#pragma warning disable 169
        #region field
        private Byte4096 a1;
        private Byte4096 a2;
        #endregion
#pragma warning restore 169
    }
}

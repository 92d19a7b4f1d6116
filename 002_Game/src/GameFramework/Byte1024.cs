/*
 * Two nested Byte512 fields make this struct 1024 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte1024
    {
#pragma warning disable 169
        #region field
        private Byte512 a1;
        private Byte512 a2;
        #endregion
#pragma warning restore 169
    }
}

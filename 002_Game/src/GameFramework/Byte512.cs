/*
 * Two nested Byte256 fields make this struct 512 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte512
    {
#pragma warning disable 169
        #region field
        private Byte256 a1;
        private Byte256 a2;
        #endregion
#pragma warning restore 169
    }
}

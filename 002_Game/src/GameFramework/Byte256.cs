/*
 * Two nested Byte128 fields make this struct 256 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte256
    {
#pragma warning disable 169
        #region field
        private Byte128 a1;
        private Byte128 a2;
        #endregion
#pragma warning restore 169
    }
}

/*
 * Two nested Byte16 fields make this struct 32 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte32
    {
#pragma warning disable 169
        #region field
        private Byte16 a1;
        private Byte16 a2;
        #endregion
#pragma warning restore 169
	}
}

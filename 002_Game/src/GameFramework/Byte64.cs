/*
 * Two nested Byte32 fields make this struct 64 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte64
    {
#pragma warning disable 169
        #region field
        private Byte32 a1;
        private Byte32 a2;
        #endregion
#pragma warning restore 169
	}
}

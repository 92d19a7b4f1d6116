/*
 * Two nested Byte64 fields make this struct 128 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte128
    {
#pragma warning disable 169
        #region field
        private Byte64 a1;
        private Byte64 a2;
        #endregion
#pragma warning restore 169
	}
}

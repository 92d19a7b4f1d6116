/*
 * Two nested Byte2048 fields make this struct 4096 bytes in size.
 */
namespace GameFramework
{
    internal struct Byte4096
    {
#pragma warning disable 169
        #region field
        private Byte2048 a1;
        private Byte2048 a2;
        #endregion
#pragma warning restore 169
	}
}

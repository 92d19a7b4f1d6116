/*
 * Two Byte8 fields, each wrapping a long, give this struct 16 bytes.
 */
namespace GameFramework
{
    internal struct Byte16
    {
#pragma warning disable 169
        #region field
        private Byte8 a1;
        private Byte8 a2;
        #endregion
#pragma warning restore 169
    }
}

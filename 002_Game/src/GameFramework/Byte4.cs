/*
 * Value type holding a single int, which gives it four bytes.
 */
namespace GameFramework
{
    internal struct Byte4
    {
#pragma warning disable 169
        private int a1;
#pragma warning restore 169
	}
}

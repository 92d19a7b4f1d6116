/*
 * Value type holding a single long, which gives it eight bytes.
 */
namespace GameFramework
{
    internal struct Byte8
    {
#pragma warning disable 169
        private long a1;
#pragma warning restore 169
	}
}

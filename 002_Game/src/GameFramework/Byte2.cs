/*
 * Value type holding a single short, which gives it two bytes.
 */
namespace GameFramework
{
    internal struct Byte2
    {
#pragma warning disable 169
        private short a;
#pragma warning restore 169
    }
}

/*
 * Value type whose only field is one byte, giving it a one-byte size.
 */
namespace GameFramework
{
    internal struct Byte1
    {
#pragma warning disable 169
        private byte a;
#pragma warning restore 169
    }
}

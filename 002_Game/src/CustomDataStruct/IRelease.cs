/*
 * Internal contract for types that expose a parameterless Release method.
 */
namespace CustomDataStruct
{
    internal interface IRelease
    {
        void Release();
    }
}

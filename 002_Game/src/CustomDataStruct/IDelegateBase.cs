/*
 * Internal extension of IDelegateAction that adds Release and Cleanup methods.
 */
namespace CustomDataStruct
{
    internal interface IDelegateBase : IDelegateAction
    {
        void Release();

        void Cleanup();
    }
}

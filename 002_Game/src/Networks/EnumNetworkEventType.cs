/*
 * Network event kinds with fixed codes: Connect is 0, ConnectFail is 1 and Close is 2.
 */
namespace Networks
{
    public enum EnumNetworkEventType
    {
        Connect = 0,
        ConnectFail = 1,
        Close = 2,
    }
}

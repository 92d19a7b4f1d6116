/*
 * Socket connection states numbered 0 to 2, from CLOSED to CONNECTED.
 */
namespace Networks
{
	public enum EnumSocketState
	{
        CLOSED =0,
        CONNECTING = 1,
        CONNECTED = 2
    }
}

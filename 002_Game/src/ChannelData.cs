/*
 * Pairs an integer id with an EnumGsState, defaulting to None.
 */
using NetCmd;

public class ChannelData
{
    public int id;
    public EnumGsState state;//区服状态

    public ChannelData(int _id,EnumGsState _state = EnumGsState.None)
    {
        id = _id;
        state = _state;
    }
}

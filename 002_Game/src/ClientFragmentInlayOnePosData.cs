/*
 * Holds two int-keyed maps, one to int values, one to bools.
 */
using System.Collections.Generic;

public class ClientFragmentInlayOnePosData
{
    public Dictionary<int, int> _dicHole = new Dictionary<int, int>();

    public Dictionary<int, bool> _dicUnlock = new Dictionary<int, bool>();
}

/*
 * Keeps the singleton shape of a charge model with every member empty: the three checks always
 * return false and the other methods do nothing.
 */
using Google.Protobuf.Collections;
using NetCmd;

public class MengxinConChargeModel : Singleton<MengxinConChargeModel>
{
    public override void Dispose()
    {
    }

    public void OnMengXinInfo()
    {
    }

    public void GetMenxinState()
    {
    }

    public bool IsMengxinOpen()
    {
        return false;
    }

    public bool IsGetMengxin()
    {
        return false;
    }

    public bool IsGetAllMengxin()
    {
        return false;
    }
}

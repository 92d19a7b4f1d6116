/*
 * Holds a charge-activity model whose handlers do nothing and whose open check always returns
 * false.
 */
using NetCmd;

public class NewTimetypeConChargeModel : Singleton<NewTimetypeConChargeModel>
{
    public override void Dispose()
    {
    }


    public void OnNewSevendayRechargeInfo()
    {
    }
    public void  GetNewDayState() { 
    }
    public bool IsNewFunOpen() { 
        var isopen = false;
        return isopen;
    }
}

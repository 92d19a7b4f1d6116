/// <summary>
/// Plain holder that starts with all fields at zero, which means state 0, the preparation stage.
/// </summary>
public class TowerExtData
{
    public int duplicateId = 0;
    public int monsterId = 0;
    public int state =0; //0 准备阶段 跑临时数据 1 boss 挑战阶段 上报服务器， 2 boss挑战成功  
    /// <summary>
    /// Zero is the default and is not given a special meaning here.
    /// </summary>
    public int timeoutSec = 0 ;//超时
}

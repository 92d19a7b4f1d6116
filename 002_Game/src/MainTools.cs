/*
 * Checks whether a function is unlocked by looking up its unlock record by id and asking
 * FunOpenModule; err is always set to an empty string.
 */
using GameFramework;

public class MainTools : Singleton<MainTools>
{
    public override void Dispose()
    {
    }

    /// <summary>
    /// 根据功能ID检查功能是否开启
    /// </summary>
    public void CheckFuncOpenByFunctionId(int funcId, out bool isOpen, out string err)
    {
        bool isUnlock = Singleton<FunOpenModule>.Instance.IsUnlockByCfg(Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, funcId, true) as FunctionUnlockMeta);
        if (!isUnlock)
        {
            isOpen = false;
            err = "";
            return;
        }
        isOpen = true;
        err = "";
    }
}

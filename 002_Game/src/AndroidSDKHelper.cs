using UnityEngine;

/// <summary>
/// AndroidSDK的C#封装的工具类
/// </summary>
public class AndroidSDKHelper
{
    /// <param name="methodName">填写要调用静态方法的名字</param>
    /// <param name="param">要传参时，一定按顺序填写</param>
    public static void FuncCall(string methodName, params object[] param)
    {
        
    }
}

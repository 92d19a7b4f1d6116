/*
 * Holds an input alert's title, description, limitCount and a callback receiving the operation
 * type and string.
 */
using FairyGUI;

public class ParamInputAlert
{
    public string titleStr;
    public string desStr;
    public int limitCount;
    public System.Action<AlertOperationType, string> callBack;
}

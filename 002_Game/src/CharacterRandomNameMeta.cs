/*
 * Holds one numbered row of random name parts, with separate given names and family names for male
 * and female characters. Init copies each column from the LitJson row with a direct cast, so a
 * column of the wrong type makes the cast throw.
 */
using LitJson;
using System;

public class CharacterRandomNameMeta : IMeta
{
    /// 序号
    public int Index { get; private set; }

    /// 男名字
    public string RandomNameMan { get; private set; }

    /// 女名字
    public string RandomNameWoman { get; private set; }

    /// 男姓氏
    public string RandomFamilyMan { get; private set; }

    /// 女姓氏
    public string RandomFamilyWoman { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        Index = (int)(jsonData["Index"]);
        RandomNameMan = (string)(jsonData["RandomNameMan"]);
        RandomNameWoman = (string)(jsonData["RandomNameWoman"]);
        RandomFamilyMan = (string)(jsonData["RandomFamilyMan"]);
        RandomFamilyWoman = (string)(jsonData["RandomFamilyWoman"]);
    }
}

/*
 * Plain data holder for a skin's id, type and name.
 */
using FairyGUI;
using UnityEngine;

public class SkinData
{
    public int id; // 皮肤id
    public int type;
    public string name; // 皮肤名字

    public SkinData()
    {
    }
}

/*
 * Derives from DataBase and adds only a public int field, a, set to 1.
 */
using UnityEngine;

public class ProtoData : DataBase
{
    public int a = 1;
}

/*
 * Holds one ornament slot row: grid index, item index and level, copied as integers from JSON.
 */
using UnityEngine;
using LitJson;

public class OrnamentMeta : IMeta
{
    public int GridIdx { get; private set; }
    public int ItemIdx { get; private set; }
    public int Level { get; private set; }


    public void Init(JsonData jsonData)
    {
        GridIdx = (int)jsonData["GridIdx"];
        ItemIdx = (int)jsonData["ItemIdx"];
        Level = (int)jsonData["Level"];
    }
}

/*
 * Reads one fortress event row and turns its colon-separated Position text into a Unity vector.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class ChallengerFortressEventMeta : IMeta
{
    // ID
    public int ID { get; private set; }

    // 事件类型
    public EnumChallengerFortressEventType EventType { get; private set; }

    // 事件参数
    public string EventValue { get; private set; }

    // 奖励
    public string Reward { get; private set; }

    // 位置坐标
    public Vector3 Position { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        EventType = (EnumChallengerFortressEventType)((int)jsonData["EventType"]);
        EventValue = (string)jsonData["EventValue"];
        Reward = (string)jsonData["Reward"];
        List<int> pos = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["Position"], ":");
        if (pos.Count >= 3)
        {
            // Values are in ten-thousandths, and the second and third numbers swap places:
            // '10000:5000:20000' gives (1, 2, 0.5). With fewer than three numbers, Position stays
            // the zero vector.
            Position = new Vector3(pos[0] * 0.0001f, pos[2] * 0.0001f, pos[1] * 0.0001f);
        }
    }
}

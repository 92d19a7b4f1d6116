/*
 * Holds one prompt row: an id, the prompt text, and two integers from JSON cast straight to a
 * ChatModel horse-race-lamp type and a scene type.
 */
using UnityEngine;
using LitJson;

public class NewPromptMeta : IMeta
{
    public int Id { get; private set; }
    public string Prompt { get; private set; }
    public ChatModel.EnumHorseRaceLampType Presys { get; private set; }
    public EnumSceneType MapActivityType { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        Prompt = (string)jsonData["Prompt"];
        Presys = (ChatModel.EnumHorseRaceLampType)(int)jsonData["Presys"];
        MapActivityType = (EnumSceneType)(int)jsonData["MapActivityType"];
    }
}

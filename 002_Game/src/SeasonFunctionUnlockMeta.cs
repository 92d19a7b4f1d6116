/*
 * Maps a function id to the season and season day on which it unlocks.
 */
using LitJson;

public class SeasonFunctionUnlockMeta : IMeta
{
    public int SeasonId { get; private set; }

    public int FunctionId { get; private set; }

    public int SeasonDay { get; private set; }

    public void Init(JsonData jsonData)
    {
        SeasonId = (int) jsonData["SeasonId"];
        FunctionId = (int) jsonData["FunctionId"];
        SeasonDay = (int) jsonData["SeasonDay"];
    }
}

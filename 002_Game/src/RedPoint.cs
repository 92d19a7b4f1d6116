/// <summary>
/// Red-dot key of the territories TerritoryModel registers: the key the world map's territory button binds.
/// </summary>
public enum RedPoint
{
    FengDi_WangChengView = RedPointType.TerriKaiHuang,
}

/// <summary>
/// A plain data record that pairs an id with a colour id and a zero-based step count.
/// </summary>
public class PetStepColor
{
    public int id;
    //PetStepColor.xlsx表中
    public int colorId;
    //配置值从0开始
    public int stepCount;
}

/*
 * Base target component whose virtual target, HP/MP and score hooks do nothing here.
 */
using FairyGUI;

public class ComTargetBase : GComponent
{
    public virtual void SetTarget(Entity target)
    {
    }

    public virtual void UpdateHpMp(PropertyData.Property obj)
    {
    }

    public virtual void UpdateCurScore(PropertyData.Property obj)
    {
    }
}

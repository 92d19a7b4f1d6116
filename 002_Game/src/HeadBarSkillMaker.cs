
/// <summary>
/// Keeps a head bar's hp display refreshed while enabled. OnEnable creates a TimeManager timer with
/// a 0.15 interval only once, restarts it when not started and shows barHp; OnDisable stops it and
/// hides barHp. Update ignores both arguments and only calls OnHpUpdate.
/// </summary>
public class HeadBarSkillMaker : HeadBarBase
{
    private Timer timer;

    public override void OnCreate(System.Object obj = null)
    {
        base.OnCreate(obj);
    }

    public override void SetOwner(Entity owner)
    {
        base.SetOwner(owner);
    }

    public void Update(float leftTime, bool state)
    {
        this.OnHpUpdate(null, 0);

    }

    public void StopUpdate()
    {
        if (this.timer == null)
            return;
        this.timer.Stop();
    }

    public override void OnEnable()
    {
        if (this.timer == null)
        {
            this.timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.15f, this.Update, true);
        }
        if (this.timer.State != Timer.ETimerState.Start)
            this.timer.Start();
        this.barHp.visible = true;
    }

    public override void OnDisable()
    {
        this.StopUpdate();
        this.barHp.visible = false;
    }
}

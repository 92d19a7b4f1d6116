/*
 * Section header row for the invite list: SetData writes one type name into two text fields and
 * keeps the row index.
 */
using FairyGUI;

public class TeamInvitationTitleItem : UIViewBase
{
    // 队伍名称
    private GTextField _labName;
    private GTextField _labName2;
    // 序列
    private int _idx = 0;

    // 事件处理
    public override void OnCreate(object obj = null)
    {
        // 队伍名称
        this._labName = this.view.GetChild("labName").asTextField;
        this._labName2 = this.view.GetChild("labName2").asTextField;
    }

    public void SetData(int idx,string typeName)
    {
        _idx = idx;
        _labName.text = typeName;
        _labName2.text = typeName;
    }
}

/*
 * Shows one guild event row by copying a GuildEventItemData's time and description strings into
 * two text fields cached by OnCreate, which must run before SetData.
 */
using Module.Guild;
public class EventListItem : UIViewBase {
    FairyGUI.GTextField _timeText;
    FairyGUI.GTextField _eventDesText;
    
    public override void OnCreate(object obj = null)
    {
        _timeText = view.GetChild("TimeText").asTextField;
        _eventDesText = view.GetChild("EventDesText").asTextField;
    }

    public void SetData(GuildEventItemData eventItemData)
    {
        if (eventItemData != null)
        {
            _timeText.text = eventItemData.Time;
            _eventDesText.text = eventItemData.EventDes;
        }
        else
        {
            // Null data only logs a warning and leaves the previous text in place.
            Logger.LogWarning("EventListItem data为空 检查data传入");
        }
    }
}

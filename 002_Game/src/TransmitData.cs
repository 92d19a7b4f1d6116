/*
 * Settings for one progress-bar run: duration, callbacks, interrupt bit mask, collect animation
 * and title.
 */
using System;

public class TransmitData
{
    public float time = 2.5f;
    public Action finishCb;
    public Action interruptCb;
    public int interruptType = 0;
    public bool isPlayCollectAction = false;
    public EnumCollectType collectType;
    public string title = string.Empty;
}

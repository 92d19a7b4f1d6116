/*
 * Places an agent at a target position with server-position updates and switches it to the looping
 * Idle action.
 */
using Newtonsoft.Json;
using UnityEngine;
using Proto;

public class ComFlyDown : ComBase
{
    protected override void OnInit(object data)
    {

    }

    public void StartFlyDown(Vector3 targetPos, float angle)
    {
        _agent.SetServerPos(targetPos, true, true);
        _agent.GetComponent<ComActionPlayer>(true).PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop, isForce: false);
        // Only monsters that are not the hero, or any monster during record playback, signal the
        // end of OBJ_MOVE handling.
        if (!_agent.isHero || DeveloperMode.isPlayingRecord)
        {
            if (_agent.objType == ObjType.Monster)
            {
                _agent.GetComponent<ComProtoHandler>(true).HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
            }
        }
    }
}

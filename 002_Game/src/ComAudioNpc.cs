/*
 * Plays positional NPC sound effects for action types. It looks up the sound by model index and
 * sound-type code, keeps at most one looping effect (run or walk), and stops that loop whenever
 * movement is disabled. OnUpdate moves the loop with the NPC every tenth frame while it moves.
 */
using UnityEngine;

public class ComAudioNpc : ComBase
{
    /// <summary>
    /// The looping sound currently attached to the NPC, or null when none is playing.
    /// </summary>
    private AudioEffect _audioEffect;

    protected override void OnInit(object data)
    {

    }
	
	public void PlayActionAudio(EnumActionType actionType)
    {
        if (_agent.isInUI)
        {
            return;
        }
		// 动作音效类型
        int type;
        bool isLoop = false;
        switch (actionType)
        {
            case EnumActionType.Run:
                type = 6;
                isLoop = true;
                break;
            case EnumActionType.Jump:
                type = 8;
                break;
            case EnumActionType.Damage:
                type = 2;
                break;
            case EnumActionType.Die:
                type = 3;
                break;
            case EnumActionType.Play:
                type = 4;
                break;
            case EnumActionType.Walk:
                type = 5;
                isLoop = true;
                break;
            case EnumActionType.SelectRole:
                type = 4;
                break;
            case EnumActionType.Down:
                type = 7;
                break;
            case EnumActionType.Miss:
                type = 11;
                break;
            default:
                // An unmapped action plays nothing. It stops the loop only when a movement
                // component exists and is disabled, since a missing component makes the comparison
                // false.
                if (_agent.GetComponent<ComMove>(false)?.isEnable == false && _audioEffect != null)
                {
                    _audioEffect.StopLoop();
                    _audioEffect = null;
                }
                return;
        }

        GameData param = new GameData();
        param["modelIdx"] = _agent.GetComponent<ComChar>(true).GetModelIdx();
        param["type"] = type;
        SoundMonsterMeta soundMeta = Singleton<DaoManager>.Instance.Query(DBName.SoundMonsterDB, param, false) as SoundMonsterMeta;
        // Stops the old loop before starting the new one, so a run-to-walk switch never leaves two
        // loops playing.
        if (soundMeta != null&&isLoop)
            {
	            // 先关闭再打开
	            _audioEffect?.StopLoop();
	            _audioEffect = null;
                _audioEffect = MonoSingleton<AudioManager>.Instance.Play3DSound(soundMeta.Sound, 0, true, isLoop, true, _agent.GetPos(), null, 1f);
            }
        else if (soundMeta != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound(soundMeta.Sound, 0, true, isLoop, true, _agent.GetPos(), null, 1f);
        }
        // Stops a loop started while the NPC cannot move, so it does not keep playing in place.
        if (_agent.GetComponent<ComMove>(false)?.isEnable == false && _audioEffect != null)
        {
	        _audioEffect.StopLoop();
	        _audioEffect = null;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (_audioEffect != null)
        {
            _audioEffect.Stop();
            _audioEffect = null;
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        // Runs on one frame in ten, when frameCount % 10 is 6, so the loop position is refreshed
        // at a tenth of the frame rate.
        if (Time.frameCount % 10 != 6)
        {
            return;
        }
        ComMove comMove = _agent.GetComponent<ComMove>(false);
        if (comMove == null || !comMove.isEnable)
        {
            return;
        }
        if (_audioEffect != null)
        {
            _audioEffect.SetPos(_agent.GetPos());
        }
    }
}

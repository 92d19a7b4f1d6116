/*
 * Plays character action sounds through the audio manager. PlayActionAudio turns an action type
 * into a numeric sound type, and for Walk and Run also uses the character's environment. It then
 * looks that type up together with the character's job in the sound table and plays a 3D sound.
 * Only Walk and Run sounds are kept in _audioEffect, so later calls can replace or stop them.
 * OnUpdate replays the footstep sound when the environment changes and keeps the kept sound at the
 * agent's position. OnDestroy stops that sound.
 */
using UnityEngine;

public class ComAudioPlayer : ComBase
{
    public void PlayActionAudio(EnumActionType actionType,int aniStep)
    {
        // Characters with isInUI set play nothing, and any kept loop is left untouched.
        if(_agent.isInUI)
        {
            return;
        }
        int soundType = 0;
        bool isFollow = false;
        var charComponent = _agent.GetComponent<ComChar>();
        EnumEnvironmentType envType = charComponent.EnvironmentType;
        switch(actionType)
        {
            // Run and Walk sound only for the hero. Water chooses a different type, and isFollow
            // marks the result as the kept footstep loop.
            case EnumActionType.Run:
            {
                if (!_agent.isHero)
                {
                    return;
                }
                if (envType == EnumEnvironmentType.Water)
                {
                    soundType = 9;
                }
                else
                {
                    soundType = 6;
                }
                isFollow= true; 
                break;
            }
            case EnumActionType.Jump:
            {
                // Only aniStep 0 or 1 plays the jump sound; later steps return silently.
                if(aniStep>1){return;}
                soundType = 8;
                break;
            }
            case EnumActionType.Damage:
            {
                soundType = 2;
                break;
            }
            case EnumActionType.Die:
            {
                soundType = 3;
                break;
            }
            case EnumActionType.Play:
            {
                soundType = 4;
                break;
            }
            case EnumActionType.Walk:
            {
                if (!_agent.isHero)
                {
                    return;
                }
                if (envType == EnumEnvironmentType.Water)
                {
                    soundType = 10;
                }
                else
                {
                    soundType = 5;
                }
                isFollow = true;
                break;
            }
            case EnumActionType.SelectRole:
            {
                soundType = 4;
                break;
            }
            case EnumActionType.Down://动作Down（还地动作）
            {
                soundType = 7;
                break;
            }
            case EnumActionType.Miss:
            {
                soundType = 11;
                break;
            }
                // Any other action plays nothing. The kept loop stops only when a move component
                // exists and is disabled; a missing component gives null, which is not false.
                default:
                   {
                       var moveComponent = _agent.GetComponent<ComMove>();
                       if (moveComponent?.isEnable==false&& _audioEffect != null)
                       {
                           
                           _audioEffect.StopLoop();
                           _audioEffect = null;
                       }
                       return;
                   }
        }

        // The lookup is keyed by job and sound type; when it finds nothing, audioMeta is null and
        // no sound plays.
        var gameData = new GameData();
        gameData["job"] = (int)charComponent.GetJob();
        gameData["type"] = soundType;
        SoundPlayerMeta audioMeta =  Singleton<DaoManager>.Instance.Query(DBName.SoundPlayerDB, gameData) as SoundPlayerMeta; 
        // A followed sound replaces the kept one, and the old loop is stopped first so two
        // footstep loops never overlap. Other sounds are played without being kept.
        if (audioMeta != null && isFollow)
        {
            _audioEffect?.StopLoop();
            _audioEffect = null;
            _audioEffect = MonoSingleton<AudioManager>.Instance.Play3DSound(audioMeta.Sound, 0.0f, true,isFollow,true, _agent.GetPos(),null,audioMeta.SoundSpeed);
        }
        else if (audioMeta != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound(audioMeta.Sound, 0.0f, true, isFollow, true,
                 _agent.GetPos(), null,audioMeta.SoundSpeed);
        }

        // Movement is checked after playing, so a Walk or Run request made while movement is
        // disabled starts the loop and stops it again at once.
        if (!_agent.GetComponent<ComMove>().isEnable)
        {
            if (_audioEffect != null)
            {
                _audioEffect.StopLoop();
                _audioEffect = null;
            }
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        // Only one frame in ten (frameCount mod 10 equal to 6) gets past here, so both the
        // environment check and the position sync run every tenth frame.
        if (Time.frameCount % 10 != 6)
        {
            return;
        }
        // While movement is disabled the kept sound is not moved either.
        ComMove moveComponent = _agent.GetComponent<ComMove>();
        if(moveComponent == null || moveComponent.isEnable == false)
        {
            return;
        }
        EnumEnvironmentType newEnv = _agent.GetComponent<ComChar>().EnvironmentType;
        if (newEnv != _lastEnv)
        {
            _lastEnv = newEnv;
            // An environment change replays the footstep sound so the loop matches the new environment.
            // WALK maps to Walk and any other move type maps to Run.
            var actionType = _agent.GetComponent<ComMove>().moveType==EnumMoveType.WALK?EnumActionType.Walk:EnumActionType.Run;
            PlayActionAudio(actionType,1);
        }
        if (_audioEffect != null)
        {
            // The kept sound is repositioned to the agent, at most every tenth frame.
            _audioEffect.SetPos(_agent.GetPos());
        }
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (_audioEffect != null)
        {
            // Stop is used here, whereas the other paths call StopLoop.
            _audioEffect.Stop();
            _audioEffect = null;
        }
    }
    
    /// <summary>
    /// The footstep loop currently playing, or null; only Walk and Run set it.
    /// </summary>
    private AudioEffect _audioEffect;
    /// <summary>
    /// The last environment seen by OnUpdate. It starts at the enum's default, so the first moving
    /// update in any other environment replays the footsteps.
    /// </summary>
    private EnumEnvironmentType _lastEnv;

    protected override void OnInit(object data)
    {
        
    }
}

/*
 * Holds one safe-circle state of the fortress mode: the circle centre in world units, its range,
 * and the stage and end time looked up from the circle config for that range. UpdataData is the
 * only writer, and the properties expose its result.
 */
using System;
using UnityEngine;

public class ChallengerFortressSafeRangeData
{
    /// <summary>
    /// 圈配置
    /// </summary>
    private ChallengerFortressCircleMeta _circleMeta;
    private int _stage;
    private int _range;
    private int _beginTime;
    private int _endTime;
    private bool _isLastStage;

    public ChallengerFortressCircleMeta CircleMeta
    {
        get { return _circleMeta; }
    }
    public int Stage
    {
        get { return _stage; }
    }

    public Vector3 SafePoint
    {
        get { return _safePoint; }
    }

    public int Range
    {
        get { return _range; }
    }

    public int BeginTime
    {
        get { return _beginTime; }
    }

    public int EndTime
    {
        get { return _endTime; }
    }

    public bool IsLastStage
    {
        get { return _isLastStage; }
    }


    /// <summary>
    /// Centre of the circle, changed in place by Set.
    /// </summary>
    private Vector3 _safePoint = Vector3.zero;


    /// <summary>
    /// Coordinates arrive scaled by 10000, and y maps to Z while h maps to Y; e.g. x=125000 gives
    /// 12.5. The range is a key into the circle config's Space table, whose entry holds the
    /// duration at index 0 and the stage at index 1.
    /// </summary>
    public void UpdataData(int x, int y, int h, int range, int beginTime)
    {
        _safePoint.Set(x * 0.0001f, h * 0.0001f, y * 0.0001f);
        _range = range;
        _beginTime = beginTime;
        _isLastStage = false;

        ChallengerFortressMeta serverCfg = Singleton<ChallengerModel>.Instance.GetChallengerFortressServerCfg();
        // Without a server config the stage falls back to 1 and the end time to 0.
        if (serverCfg == null)
        {
            _stage = 1;
            _endTime = 0;
            return;
        }

        _circleMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressCircleDB, serverCfg.CircleID, true) as ChallengerFortressCircleMeta;
        //确认下值是不是正确的。
        if (_circleMeta == null || !_circleMeta.Space.ContainsKey(range))
        {
            // For a missing circle row or an unknown range the stage falls back to 1, and _endTime
            // keeps its previous value.
            _stage = 1;
            return;
        }
        _stage = _circleMeta.Space[range][1];
        // End time is the start plus the stage duration; e.g. begin 1000 with duration 300 gives
        // 1300.
        _endTime = _circleMeta.Space[range][0] + _beginTime;

        // The last stage is the one whose number equals the count of entries in Space.
        _isLastStage = _stage == _circleMeta.Space.Count;


    }

}

/*
 * Holds shared data types for AI movement and pickup: a find-path request carrying a target
 * position, optional map code, callback and ignore distance, plus enums for pathfinding state and
 * pickup options.
 */
using System;
using UnityEngine;

public class AIData
{
    /// <summary>
    /// 释放技能时，距离目标外的一点位置
    /// </summary>
    public const float RELEASE_SKILL_DISTANCE_OFFSET = 0.1f;

    public class FindPathData
    {
        public Vector3 targetPos;
        public string mapCode;
        public float ignoreDistance;
        public Action func;

        /// <summary>
        /// Only the target position is required; map code and callback default to null and the
        /// ignore distance defaults to zero.
        /// </summary>
        public FindPathData(Vector3 _targetPos, string _mapCode = null, Action _func = null, float _ignoreDistance = 0f)
        {
            this.targetPos = _targetPos;
            this.mapCode = _mapCode;
            this.ignoreDistance = _ignoreDistance;
            this.func = _func;
        }
    }
    
    /// <summary>
    /// 自动寻路状态
    /// </summary>
    public enum EnumFindPathState
    {
        None, FindIng, Tips,
    }
    
    public enum PickUpOptType
    {
        None,
        Get,
        RankOut,
    }
    
    public enum PickUpSetting
    {
        None,
        UsePick,
        PickAll,
    }
}

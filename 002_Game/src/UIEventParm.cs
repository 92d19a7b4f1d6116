/*
 * Declares small struct payloads, one per kind of UI change: loading progress, update progress
 * with a tip, character changes, task operations, minimap focus and NPC interaction. Each struct
 * only stores the values passed to its constructor.
 */
using UnityEngine;

public class UIEventParm
{
    public UIEventParm()
    {
        
    }

    public struct LoadingPrg
    {
        public float second;
        public float prg;
        /// <summary>
        /// Callers that pass only a progress value get second set to 1; for example, new
        /// LoadingPrg(0.5f) stores prg 0.5 and second 1.
        /// </summary>
        public LoadingPrg(float _prg, float _second = 1)
        {
            prg = _prg;
            second = _second;
        }
    }
    public struct UpdatePrg
    {
        public string tip;
        public float prg;
        public UpdatePrg(float _prg,string _tip)
        {
            prg = _prg;
            tip = _tip;
        }
    }
    public struct CharUpdate
    {
        public enum OptType
        {
            Add,
            Delete,
            Update,
            Hp
        };
        /// <summary>
        /// The optType value tells a receiver which of the four operations objId refers to.
        /// </summary>
        public OptType optType;
        public uint objId;
        public CharUpdate(OptType _optType, uint _objId)
        {
            optType = _optType;
            objId = _objId;
        }
    }
    public struct UpdateTaskOpt
    {
        public TaskOpt opt;
        public int taskId;
        public UpdateTaskOpt(TaskOpt _opt,int _taskId)
        {
            opt = _opt;
            taskId = _taskId;
        }
    }
    public struct MiniMapFocusChange
    {
        public uint objId;
        public bool isfocus;
        /// <summary>
        /// The parameters have the same names as the fields, so this. is needed; without it the
        /// values would be assigned back to the parameters and the fields would stay at their
        /// defaults.
        /// </summary>
        public MiniMapFocusChange(uint objId,bool isfocus)
        {
            this.objId = objId;
            this.isfocus = isfocus;
        }
    }
    public struct NpcInteractiveChange
    {
        public Entity agent;
        public string name;
        public bool isInRange;
        public bool isAcNpc;
        public bool isGather;
        /// <summary>
        /// All five values must be supplied, because unlike LoadingPrg this constructor has no
        /// defaults.
        /// </summary>
        public NpcInteractiveChange(Entity agent, string name,bool isInRange,bool isAcNpc,bool isGather)
        {
            this.agent = agent;
            this.name = name;
            this.isInRange = isInRange;
            this.isAcNpc = isAcNpc;
            this.isGather = isGather;
        }
    }
}

/*
 * Shows kill-streak popups above entities' head bars, one at a time per entity. AddKill queues a
 * streak entry into that entity's KillDisplayer, plus an extra milestone entry at 5, 10, 20 or 30
 * kills. PlayNext takes the head of the queue, fills a pooled label and plays its transition. The
 * transition's completion callback returns the label to the pool and calls PlayNext again until
 * the queue empties. Labels are created once on the SceneTop layer and afterwards only hidden and
 * shown.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
public class KillDisplayManager : MonoSingleton<KillDisplayManager>
{
    private GComponent view ;
    /// <summary>
    /// Hidden labels ready for reuse. They stay children of view, so Put only hides them.
    /// </summary>
    private Stack<KillObj> killPool = new Stack<KillObj>();
    /// <summary>
    /// Per-entity queues keyed by objId. An entry is removed when PlayNext finds its queue empty or
    /// its entity destroyed.
    /// </summary>
    private Dictionary<uint, KillDisplayer> _dicKills = new Dictionary<uint, KillDisplayer>();
    private void Awake()
    {
        // Must run before the first Get, since newly created labels are added to this layer.
        view = UIMgr.Instance.GetLayerComponent(UILayerType.SceneTop);
    }

    #region Pool
    private KillObj Get()
    {
        KillObj ko;
        if (killPool.Count > 0) {
            ko = killPool.Pop();
        }
        else {
            GLabel killUI = UIPackage.CreateObject("Common", "objKill") as GLabel;
            killUI.touchable = false;
            view.AddChild(killUI);
            ko = new KillObj(killUI);
        }
        ko.gLable.visible = true;
        return ko;
    }
    private void Put(KillObj obj)
    {
        obj.gLable.visible = false;
        killPool.Push(obj);
    }
    #endregion

    public void AddKill(Entity player,EnumFrom from,uint killNum)
    {
        if (player == null||player.isDestroy)
            return;
        DisPlayInfo info = new DisPlayInfo();
        info.killNum = killNum;
        // An unknown source gives the enemy streak style, and every other source gives the friend
        // style.
        if(from == EnumFrom.unknown)
        {
            info.displayType = EnumDisplayType.EnemySerialKill;
        }
        else
        {
            info.displayType = EnumDisplayType.FriendSerialKil;
        }
        if (!_dicKills.ContainsKey(player.objId))
        {
            _dicKills.Add(player.objId,new KillDisplayer() { player = player});
        }
        _dicKills[player.objId].Enqueue(info);
        // PlayNext runs before the milestone is queued, so an idle entity starts the streak popup
        // at once and the milestone plays after it.
        PlayNext(player.objId);

        // Only the exact counts 5, 10, 20 and 30 add a milestone. For example, 7 kills queues just
        // the streak entry.
        if(killNum>=5)
        {
            EnumDisplayType displayType = EnumDisplayType.None;
            if(killNum==5)
            {
                displayType = EnumDisplayType.ShiRuPoZhu;
            }
            else if( killNum == 10)
            {
                displayType = EnumDisplayType.HengSaoQianJun;
            }
            else if( killNum == 20)
            {
                displayType = EnumDisplayType.ZhanShenJiangLin;
            }
            else if(killNum == 30)
            {
                displayType = EnumDisplayType.TianXiaWuShuang;
            }

            if(displayType!=EnumDisplayType.None)
            {
                DisPlayInfo milestoneInfo = new DisPlayInfo();
                milestoneInfo.displayType = displayType;
                milestoneInfo.killNum = killNum;
                _dicKills[player.objId].Enqueue(milestoneInfo);
            }
        }
    }
    private void PlayNext(uint objId)
    {
        if(_dicKills.TryGetValue(objId,out KillDisplayer kd))
        {
            // While a popup plays, new entries only wait in the queue; the completion callback
            // resumes them.
            if (kd.isPlaying)
                return;
            Entity player = kd.player;
            if(kd.killObjs.Count == 0||player.isDestroy)
            {
                _dicKills.Remove(objId);
                return;
            }
            kd.isPlaying = true;
            var ko = Get();
            var killInfo = kd.Dequeue();
            
            ko.SetText(killInfo.killNum, killInfo.displayType,kd.player.GetComponent<ComPlayer>().GetHeadPath());
            Vector2 headBarXY = player.GetComponent<ComHeadBar>(true).GetHeadBarXY();
            // The popup is placed 155 units above the head-bar point returned by ComHeadBar.
            ko.gLable.SetXY(headBarXY.x, headBarXY.y - 155);
            ko.curShow.Play(() => {
                kd.isPlaying = false;
                Put(ko);
                PlayNext(objId);
            });
        }
    }

    class KillObj
    {
        public GLabel gLable;
        public GTextField enemyKill;
        public GTextField friendKill;
        public GLoader icon;
        public Transition tsWord;
        public Transition tsImg;
        public Controller ctKill;
        public Transition curShow;

        public KillObj(GLabel _gLabel)
        {
            gLable = _gLabel;
            enemyKill = _gLabel.GetChild("enemyKill").asTextField;
            friendKill = _gLabel.GetChild("friendlyKill").asTextField;
            icon = _gLabel.GetChild("icon").asLoader;

            tsWord = _gLabel.GetTransition("tsWord");
            tsImg = _gLabel.GetTransition("tsImg");

            ctKill = _gLabel.GetController("ctKill");
        }
        public void SetText(uint killNum,EnumDisplayType displayType,string head)
        {
            // The enum value is used directly as the controller page index, so the controller's
            // pages must be in the same order as EnumDisplayType.
            ctKill.selectedIndex = (int)(displayType);
            if(displayType == EnumDisplayType.EnemySerialKill)
            {
                enemyKill.text = killNum.ToString();
            }
            else if(displayType == EnumDisplayType.FriendSerialKil)
            {
                friendKill.text = killNum.ToString();
            }
            // Streak entries play the text transition and milestones play the image transition.
            // curShow records which one, for PlayNext to play.
            if(displayType == EnumDisplayType.EnemySerialKill ||displayType ==  EnumDisplayType.FriendSerialKil)
            {
                curShow = tsWord;
            }
            else
            {
                curShow = tsImg;
            }
            icon.url = head;
        }
    }
    class KillDisplayer
    {
        public bool isPlaying;
        public Entity player;
        /// <summary>
        /// Pending entries in play order. isPlaying ensures only one label per entity is showing at
        /// a time.
        /// </summary>
        public Queue<DisPlayInfo> killObjs = new Queue<DisPlayInfo>();

        public DisPlayInfo Dequeue()
        {
            return killObjs.Dequeue();
        }
        public void Enqueue(DisPlayInfo info)
        {
            killObjs.Enqueue(info);
        }
    }
    private class DisPlayInfo
    {
        public EnumDisplayType displayType;
        public uint killNum;
    }
}

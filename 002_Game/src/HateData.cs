/*
 * Holds one read-only hate entry: player id, name, hate value and an object id, plus a display
 * name resolved lazily for debugging.
 */
using UnityEngine;

// 仇恨数据
public class HateData
{
    public ulong playerid { get; private set; }
    public string playerName { get; private set; }  // 名字
    public long hate { get; private set; }          // 仇恨值

    public uint objID { get; private set; }     // 对象id
    //debug 用的
    public string showName
    {
        get
        {
            // _showName starts empty, so the first read builds the name and later reads reuse the
            // cached value.
            if (string.IsNullOrEmpty(_showName))
            {
                // An objID of 0 uses the name as is; otherwise the agent's monster component and
                // its master choose the label.
                if (objID == 0)
                {
                    _showName = playerName;
                }
                else
                {
                    var agent = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objID);
                    var monster = agent?.GetComponent<ComMonster>();
                    var mesMaster = monster?.GetMaster();

                    if(mesMaster == null)
                    {
                        // With no master found, the plain name is returned uncached, so the lookup
                        // runs again on the next read.
                        return playerName;
                    }
                    else if (mesMaster.isHero)
                    {
                        _showName = LanguageManager.GetFormat("HeadBar_4", playerName);
                    }
                    else
                    {
                        _showName = LanguageManager.GetFormat("HeadBar_5", playerName);
                    }
                }
            }
            return _showName;
        }
    }

    private string _showName = string.Empty;

	public HateData(ulong playerid, string playerName, long hate, uint objID)
    {
        this.playerid = playerid;
        this.playerName = playerName;
        this.hate = hate;
        this.objID = objID;
    }
}

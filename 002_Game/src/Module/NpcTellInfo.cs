/*
 * Data for one NPC dialogue: the NPC's ids, name and chat text, plus entries that pair a Cmd with
 * its finishInfos list.
 */
using System.Collections.Generic;
using Module;

namespace Module
{
    public class Cmd
    {
        public string content;
        public string type;
        public int cmdType;
        public List<string> parms;
    }

    public class NpcTellCmd
    {
        public Cmd cmd;

        public List<Cmd> finishInfos;
    }

    public class NpcTellnfo
    {
        public uint objId;
        public string npcId;
        public string npcName;
        public string chat;

        public List<NpcTellCmd> sCmd;
    }

}

/*
 * Fills a SkillMeta for one monster skill level from JSON and tags it EnumSkillType.Moster.
 * SkillID and Lv are read first, outside the try block, so they can name the row in the error log.
 * Any later parse failure is logged instead of thrown and leaves the remaining fields at their
 * defaults.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class SkillMonsterMeta : SkillMeta
{
    public override void Init(JsonData jsonData)
    {
        Type = EnumSkillType.Moster;
        SkillID = (int)jsonData["SkillID"];
        Lv = (int)jsonData["Lv"];
        try
        {
            string specialType = (string) jsonData["SpecialType"];
            // A blank SpecialType means Normal. Otherwise the text must be the enum's integer
            // code.
            if (string.IsNullOrEmpty(specialType))
            {
                SpecialType = EnumSkillSpecialType.Normal;
            }
            else
            {
                SpecialType = (EnumSkillSpecialType) int.Parse(specialType);
            }
            Name = (string)jsonData["Name"];
            TriggerType = (SkillTriggerType)(int)jsonData["TriggerType"];
            ElementType = (EnumElementProperty)(int)jsonData["ElementType"];
            // Cd is stored in milliseconds, so 1500 becomes 1.5 seconds.
            Cd = (int)jsonData["Cd"] * 0.001f;
            SelectType = (SkillSelectType)(int)jsonData["SelectType"];

            string bulleteffStr = (string)jsonData["BulletEff"];
            if (string.IsNullOrEmpty(bulleteffStr))
            {
                BulletEff = new List<int>();
            }
            else
            {
                BulletEff = Singleton<ToolManager>.Instance.ConvertStringToListInt(bulleteffStr, ",");
            }

            BulletSpeed = (int) jsonData["BulletSpeed"] * 0.0001f;

            string animStr = (string) jsonData["AnimationName"];
            // The column is 'speed|name' with speed in hundredths, so "120|attack" gives speed 1.2
            // and name attack. A blank column leaves AnimationName null and AnimationSpeed 0.
            if (!string.IsNullOrEmpty(animStr))
            {
                string[] animArray = animStr.Split('|');
                AnimationName = animArray[1];
                AnimationSpeed = int.Parse(animArray[0]) * 0.01f;
            }

            //释放音效 
            ListReleaseAudioInfo = new List<ReleaseAudioInfo>();
            // Same 'delay|path' format as SkillBaseMeta: entries without '|' are dropped, and
            // delays are converted from milliseconds.
            string[] audios = ((string)jsonData["ReleaseAudio"]).Split(",");
            foreach (string ss in audios)
            {
                var ts = ss.Split("|");
                if (ts.Length > 1)
                {
                    ReleaseAudioInfo i;
                    i.delay = int.Parse(ts[0]) * 0.001f;
                    i.path = ts[1];
                    ListReleaseAudioInfo.Add(i);
                }
            }

            string releaseEffstr = (string)jsonData["ReleaseEff"];
            if (string.IsNullOrEmpty(releaseEffstr))
            {
                ReleaseEffs = new List<int>();
            }
            else
            {
                var effIds = releaseEffstr.Split(",");
                ReleaseEffs = effIds.Select(q => int.Parse(q)).ToList();
            }

            BeHitEff = (int)jsonData["BeHitEff"];
            Shake = (int)jsonData["Shake"] * 0.0001f;
        }
        catch (System.Exception e)
        {
            // Logs the row's ID, level and message and returns normally, so loading continues with
            // a partly filled meta.
            Logger.LogError(string.Format("怪物技能表解析错误,请策划修改 id{0} lv{1} \n{2}",SkillID,Lv,e.Message));
        }
    }
}

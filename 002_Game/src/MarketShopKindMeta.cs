/*
 * Loads one market shop category row and keeps the job restriction as a set of excluded jobs.
 * IsMatchJob checks against that set, so it relies on Init having filled JobLimit first. OrderID
 * is forced to be at least 1 during loading.
 */
using LitJson;

public class MarketShopKindMeta : IMeta
{
    public int Marketid { get; set; }
    public int ShopID { get; set; }

    public string NpcCode { get; set; }
    public string Come { get; set; }
    public int Kind { get; set; }
    public string KindName { get; set; }
    public string OpenArtifactLevel { get; set; }
    public EnumFunctionId UnlockFunctionId { get; set; }
    public int OpenLevel { get; set; }
    public int Type { get; set; }
    public string TypeName { get; set; }
    public int OrderID { get; set; }
    public int OpenDay { get; set; }
    public System.Collections.Generic.HashSet<EnumJob> JobLimit { get; set; }
    public long NewOrder { get; set; }
    public int Shieldinglevel { get; set; }

    public void Init(JsonData jsonData)
    {
        this.Marketid = (int)jsonData["Marketid"];
        this.ShopID = (int)jsonData["ShopID"];
        this.NpcCode = (string)jsonData["NpcCode"];
        this.Come = (string)jsonData["Come"];
        this.Kind = (int)jsonData["Kind"];
        this.KindName = (string)jsonData["KindName"];
        this.OpenArtifactLevel = (string)jsonData["OpenArtifactLevel"];
        this.UnlockFunctionId = (EnumFunctionId)(int)jsonData["UnlockFunctionId"];
        this.OpenLevel = (int)jsonData["OpenLevel"];
        this.Type = (int)jsonData["Type"];
        this.TypeName = (string)jsonData["TypeName"];
        this.OrderID = (int)jsonData["OrderID"];
        // A stored order of 0 is raised to 1, so OrderID is never 0 after Init.
        if (this.OrderID == 0)
        {
            this.OrderID = 1;
        }
        this.OpenDay = (int)jsonData["OpenDay"];

        string jobs = (string)jsonData["JobLimit"];
        // A blank column gives an empty set, which makes every job pass IsMatchJob.
        if (string.IsNullOrEmpty(jobs))
        {
            this.JobLimit = new System.Collections.Generic.HashSet<EnumJob>();
        }
        else
        {
            this.JobLimit = new System.Collections.Generic.HashSet<EnumJob>();
            // Comma-separated job numbers are cast to EnumJob; for example "1,3" excludes jobs 1
            // and 3. Non-integer text throws.
            string[] temp = jobs.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                this.JobLimit.Add((EnumJob)int.Parse(temp[i]));
            }
        }
        this.Shieldinglevel = (int)jsonData["Shieldinglevel"];
    }

    /// <summary>
    /// Returns true for any job not in the set, so JobLimit works as an exclusion list rather than
    /// a list of allowed jobs.
    /// </summary>
    public bool IsMatchJob(EnumJob job)
    {
        // 不属于职业限制即可
        return !JobLimit.Contains(job);
    }
}

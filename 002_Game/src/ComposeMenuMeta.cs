/*
 * Holds one compose menu row: a main kind and a secondary kind with their display names, plus the
 * set of jobs allowed to use it.
 */
using LitJson;
using System.Collections.Generic;


public class ComposeMenuMeta : IMeta
{
	public int ComposeMenuID { get; set; }
	//主菜单类型1宝石2卷轴
	public int MainKind { get; set; }
	public string MainName { get; set; }
	//次菜单类型1符文合成2符文镶嵌3符文回收4符文洗练
	public int SecondKind { get; set; }
	public string SecondName { get; set; }
	public HashSet<int> HSetJob { get; set; }
	public void Init(JsonData jsonData)
    {
		ComposeMenuID = (int)(jsonData["ComposeMenuID"]);
		MainKind = (int)(jsonData["MainKind"]);
		MainName = (string)(jsonData["MainName"]);
		SecondKind = (int)(jsonData["SecondKind"]);
		SecondName = (string)(jsonData["SecondName"]);
		// ToolManager turns the comma-separated JobLimit text into a set of job ids, so a repeated
		// id collapses to one entry.
		HSetJob = Singleton<ToolManager>.Instance.ConvertStringToHashSetInt((string)(jsonData["JobLimit"]), ",");
	}


}

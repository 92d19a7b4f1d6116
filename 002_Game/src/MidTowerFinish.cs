/*
 * Caches controller c1, a graph, a list and three rich text fields from the given root, so callers
 * can show content without repeated name lookups.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTowerFinish
{
	public Controller c1;
	public GGraph effectRoot;
	public GList List;
	public GRichTextField content;
	public GRichTextField tips;
	public GRichTextField content_2;
	public MidTowerFinish( GComponent root)
	{
		c1 = root.GetController("c1");
		effectRoot = root.GetChild("effectRoot").asGraph;
		List = root.GetChild("List").asList;
		content = root.GetChild("content").asRichTextField;
		tips = root.GetChild("tips").asRichTextField;
		content_2 = root.GetChild("content_2").asRichTextField;
	}
}

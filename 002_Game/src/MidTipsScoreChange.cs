/*
 * Caches one controller, one transition, an image, a loader and three rich text fields from the
 * given root. Callers use them to set the score texts and play the transition.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsScoreChange
{
	public Controller change;
	public Transition move;
	public GImage bgScore;
	public GLoader iconChange;
	public GRichTextField curScore;
	public GRichTextField changeScore1;
	public GRichTextField changeScore2;
	public MidTipsScoreChange( GComponent root)
	{
		change = root.GetController("change");
		move = root.GetTransition("move");
		bgScore = root.GetChild("bgScore").asImage;
		iconChange = root.GetChild("iconChange").asLoader;
		curScore = root.GetChild("curScore").asRichTextField;
		changeScore1 = root.GetChild("changeScore1").asRichTextField;
		changeScore2 = root.GetChild("changeScore2").asRichTextField;
	}
}

/*
 * Floating text effect that shows a pooled text node on the battle's top effect layer and returns
 * it to the pool when its tween ends.
 */
namespace EducationUI
{
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using DG.Tweening;

public class UnitTextNode : GComponent
{
	EducationNode mainNode;
	public GTextField descLabel;
	public const string URL = "ui://i5c3g3lsw2ydtadjhd";

	public void playTextAnime(EducationNode mainNode,Vector2 photoPos,string countText,Color color,Vector2 xy)
	{
		this.mainNode = mainNode;
		// The animated node comes from the pool, not this instance; OnComplete hands it back
		// through pushUnitTextNode.
		UnitTextNode textNode = this.mainNode.popUnitTextNode();
		this.mainNode.battleNode.topEffectLayer.AddChild(textNode);
		textNode.SetPivot(0.5f, 0.5f, true);
		textNode.descLabel.text = countText;
		textNode.descLabel.color = color;
		// Centred on xy and 30 below it: with xy (100,200) and width 40 it starts at (80,230),
		// rises to (80,190), then (80,182), then fades.
		textNode.xy = xy - new Vector2(textNode.width/2, -30);
		// Reset because a reused node finished its last run faded to zero.
		textNode.alpha = 1.0f;

		Sequence seq = textNode.CreateSequence();
		seq.Append(textNode.DoTweenMove(xy + new Vector2(-textNode.width/2, -10), 0.5f));
		seq.Append(textNode.DoTweenMove(xy + new Vector2(-textNode.width/2, -18), 0.7f / 3f));
		seq.Append(textNode.DoTweenFade(0, 1.3f / 3f));
		seq.OnComplete(delegate() {
			this.mainNode.pushUnitTextNode(textNode);
		});
	}

	public static UnitTextNode CreateInstance()
	{
		return (UnitTextNode)UIPackage.CreateObject("EducationUI","UnitTextNode");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		descLabel = (GTextField)GetChildAt(0);
	}
}
}

namespace CommonUI
{
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

/// <summary>
/// The layer over the screen where collected objects fly: an object's node flies from where it was
/// won to where it is counted, "+count" labels rise, and effects burst. Page "remove" clears it.
/// </summary>
public class LocusAnimationNode : GComponent
{
	public const string URL = "ui://qplaitbvn61ctadize";

	public Controller status;

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		status = GetControllerAt(0);
		status.onChanged.Add(onStatusChanged);
	}

	void onStatusChanged()
	{
		if (status.selectedPage == "remove")
		{
			foreach (GObject child in GetChildren())
			{
				child.stopAllActions();
				RemoveChild(child, true);
			}
		}
	}

	public ObjectNode CreateObjectNode(Vector2 startPos, ObjectConfig objectData, bool pivotAsAnchor, float scale)
	{
		var node = new ObjectNode { objectConfig = objectData };
		node.SetPivot(0.5f, 0.5f, pivotAsAnchor);
		node.xy = startPos;
		node.scale = Vector2.one * scale;
		AddChild(node);
		return node;
	}

	/// <summary>
	/// Flies objNode to endPos, then removes it; random varies the flight time.
	/// </summary>
	public ObjectLocusNode CreateObjectLocusNode(ObjectNode objNode, Vector2 startPos, Vector2 endPos, bool random, string locusName)
	{
		var locus = new ObjectLocusNode { node = objNode, name = locusName, delay = random ? 0.5f + IntConvert.toCCRandomIndex(4) * 0.1f : 0.6f };
		objNode.xy = startPos;
		objNode.DoTweenMove(endPos, locus.delay).OnComplete(() => objNode.removeFromParent(true));
		return locus;
	}

	/// <summary>
	/// A "+count" (or "-count") label rising from startPos; index stacks the labels of one collection.
	/// </summary>
	public void CreateIncomeCountNode(ObjectKeyCount product, int index, Vector2 startPos, bool isAdd, float scale, int mantoId)
	{
		var label = new GTextField { text = (isAdd ? "+" : "-") + product.Count };
		label.xy = startPos + new Vector2(0, index * 40);
		label.scale = Vector2.one * scale;
		AddChild(label);
		Sequence seq = label.CreateSequence();
		seq.Append(label.DoTweenMove(label.xy - new Vector2(0, 60), 0.6f));
		seq.Append(label.DoTweenFade(0, 0.3f));
		seq.OnComplete(() => label.removeFromParent(true));
	}

	/// <summary>
	/// A burst the size of size at startPos that grows and fades.
	/// </summary>
	public void CreateEffectPoolNode(Vector2 startPos, Vector2 size, float scale, bool changePivot)
	{
		var effect = new GGraph();
		effect.SetSize(size.x, size.y);
		effect.SetPivot(0.5f, 0.5f, changePivot);
		effect.xy = startPos;
		effect.scale = Vector2.one * scale;
		AddChild(effect);
		effect.DoTweenScale(Vector2.one * scale * 1.5f, 0.4f);
		effect.DoTweenFade(0, 0.4f).OnComplete(() => effect.removeFromParent(true));
	}
}

/// <summary>
/// The node of one flying object.
/// </summary>
public class ObjectNode : GComponent
{
	public ObjectConfig objectConfig;
}

/// <summary>
/// One flight: its node and how long it takes to land.
/// </summary>
public class ObjectLocusNode
{
	public ObjectNode node;

	public string name;

	public float delay;
}
}

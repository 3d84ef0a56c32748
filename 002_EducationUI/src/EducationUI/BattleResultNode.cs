/*
 * Battle result panel whose confirm button ends the running battle through the owning
 * EducationNode's BattleNode, returning to the education game.
 */
namespace EducationUI
{
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using CommonUI;

public class BattleResultNode : GComponent
{
	public EducationNode mainNode;
	public GGraph bg;
	public GRichTextField textLabel;
	public GButton confirmBtn;
	public const string URL = "ui://i5c3g3lsw2ydtadjhj";
	string _resultType;
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		// Registered after the base call, when ConstructFromXML has already bound confirmBtn.
		confirmBtn.onClick.Add(confirmBtnEvent);
	}

	private void confirmBtnEvent()
	{
		// mainNode must be set and a battle running, since stopBattle calls stop on its battle
		// object.
		mainNode.battleNode.stopBattle();
	}

	public static BattleResultNode CreateInstance()
	{
		return (BattleResultNode)UIPackage.CreateObject("EducationUI","BattleResultNode");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		bg = (GGraph)GetChildAt(0);
		textLabel = (GRichTextField)GetChildAt(1);
		confirmBtn = (GButton)GetChildAt(2);
	}
}
}

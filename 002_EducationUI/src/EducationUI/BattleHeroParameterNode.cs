/*
 * Hero parameter panel for battle that binds its photo button by child index and keeps the button
 * hidden after creation.
 */
namespace EducationUI
{
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class BattleHeroParameterNode : GComponent
{
	public GButton viewPhotoBtn;
	public const string URL = "ui://i5c3g3lsl6sktadjih";

	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		// By the time the base call returns, ConstructFromXML has bound viewPhotoBtn, so it can be
		// hidden here.
		viewPhotoBtn.visible = false;
	}

	public static BattleHeroParameterNode CreateInstance()
	{
		return (BattleHeroParameterNode)UIPackage.CreateObject("EducationUI","BattleHeroParameterNode");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		viewPhotoBtn = (GButton)GetChildAt(0);
	}
}
}

/*
 * Battle photo component that binds a mask graph, two photo loaders and a mask image by child
 * index, plus a field to carry its PhotoRecordData.
 */
namespace EducationUI
{
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class BattlePhotoNode : GComponent
{
	public PhotoRecordData photoRecordData;
	public GGraph maskNode;
	public GLoader photoLoader;
	public GLoader photoLoader2;
	public GImage mask;
	public const string URL = "ui://i5c3g3lsdszotadjie";

	public static BattlePhotoNode CreateInstance()
	{
		return (BattlePhotoNode)UIPackage.CreateObject("EducationUI","BattlePhotoNode");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		// Indices 0 to 3 follow the package's child order.
		maskNode = (GGraph)GetChildAt(0);
		photoLoader = (GLoader)GetChildAt(1);
		photoLoader2 = (GLoader)GetChildAt(2);
		mask = (GImage)GetChildAt(3);
	}
}
}

/*
 * Progress bar from the CommonUI package whose background image and icon graph are bound by child
 * index.
 */
namespace CommonUI
{
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class ResourceBar : GProgressBar
{
	public GImage Bg;
	public GGraph icon;
	public const string URL = "ui://qplaitbvn61ctadizd";

	public static ResourceBar CreateInstance()
	{
		return (ResourceBar)UIPackage.CreateObject("CommonUI","ResourceBar");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		// Indices 0 and 3 must match the package's child order, or the casts throw.
		Bg = (GImage)GetChildAt(0);
		icon = (GGraph)GetChildAt(3);
	}
}
}

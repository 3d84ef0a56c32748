/*
 * Root component that fills the screen and fits its EducationMainNode child into the area between
 * the top and bottom insets on notched screens. Construction records the instance in the static
 * Instance field and lays out once. ReloadView can be called again to re-fit after the screen size
 * changes.
 */
namespace EducationUI
{
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using CommonUI;
public class EducationAdapterNode : GComponent
{
	public EducationMainNode adapterNode;
	public const string URL = "ui://i5c3g3ls7xqrtadiwy";

	public static EducationAdapterNode Instance;

    public override void ConstructFromResource()
    {
        base.ConstructFromResource();   
		Awake();    
    }

    public override void Dispose()
    {
         base.Dispose();
    }

    void Awake()
    {
        // The most recently constructed node replaces any earlier one here.
        Instance = this;
		ReloadView();
    }

	public void ReloadView()
    {
        Vector2 screenSize = Global.Instance.GRootWH;

        if (Global.Instance.isBang)
        {
            this.size = screenSize;

            // Example: screen height 1624 with a top inset of 88 and a bottom inset of 68 gives a
            // child 1468 high placed at y 88.
            this.adapterNode.SetSize(screenSize.x, screenSize.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
            this.adapterNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
        }
        else
        {
            this.size = screenSize;
            this.adapterNode.size = screenSize;
            this.adapterNode.xy = new Vector2(0, 0);
        }
    }

	public static EducationAdapterNode CreateInstance()
	{
		return (EducationAdapterNode)UIPackage.CreateObject("EducationUI","EducationAdapterNode");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		adapterNode = (EducationMainNode)GetChildAt(0);
	}
}
}

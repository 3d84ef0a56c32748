/*
 * Battle screen component that owns one BattleObject and forwards input to outside handlers.
 * startBattle creates the BattleObject and plays the start transition, and updateBattle passes
 * frames on only in the Battle state. stopBattle, reached from the close button, tears the battle
 * down and calls startEducationGame on mainNode. Clicks and swipes go to the public action fields.
 * mainData and unitMgr read through mainNode, so it must be set first.
 */
namespace EducationUI
{
using System;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class BattleNode : GComponent
{
	public EducationNode mainNode;
	SwipeGesture _swipeGesture;
	public Action<SwipeGesture> swipeBeginAction;
	public Action<SwipeGesture> swipeMoveAction;
	public Action<SwipeGesture> swipeEndAction;
	public Action<EventContext> onClickAction;
	public StageConfig stageConfig;
	public GComponent humanLayer;
	public BattleHeroParameterNode heroLayer;
	public BattlePhotoResultNode photoResultNode;
	public GComponent effectLayer;
	public GComponent photoLayer;
	public GComponent topEffectLayer;
	public BattleParameterNode parameterNode;
	public GGraph cameraPanel;
	public GButton closeButton;
	public Transition startAni;
	public const string URL = "ui://i5c3g3lsw2ydtadjh0";

	public EducationData mainData{
		get {
			return mainNode.mainData;
		}
	}

	public UnitManager unitMgr{
		get {
			return mainNode.unitMgr;
		}
	}

	public BattleObject battleObject{
		get;
		private set;
	}

	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		// Handlers are attached after the base call because child fields such as closeButton are
		// bound by ConstructFromXML during it.
		onClick.Add(clickAction);
		_swipeGesture = new SwipeGesture(this);
		_swipeGesture.onBegin.Add(swipeBegin);
		_swipeGesture.onMove.Add(swipeMove);
		_swipeGesture.onEnd.Add(swipeEnd);
        closeButton.onClick.Add(exitEvent);
	}

	public override void Dispose()
	{
		// Null-conditional because Dispose can run when no battle was started or after stopBattle
		// cleared it.
		battleObject?.stop();
		battleObject = null;
		onClick.Remove(clickAction);
		_swipeGesture.onBegin.Remove(swipeBegin);
		_swipeGesture.onMove.Remove(swipeMove);
		_swipeGesture.onEnd.Remove(swipeEnd);
		_swipeGesture = null;
		base.Dispose();
	}

	public void startBattle(StageConfig config)
	{
		this.stageConfig = config;
		// Each start builds a fresh BattleObject that holds this node as its view.
		battleObject = new BattleObject { battleNode = this };
		battleObject.start(stageConfig);
		startAni.Play();
	}

	public void updateBattle(float dt)
	{
		// Frames are ignored unless a battle is running, so update is not forwarded to the battle
		// object in other states.
		if (this.mainNode.battleState != BattleStatus.Battle)
		{
			return;
		}
		battleObject.update(dt);
	}

	public void stopBattle()
	{
		battleObject.stop();
		// Cleared so a later Dispose does not stop the same battle again.
		battleObject = null;
		this.mainNode.startEducationGame();
	}

	private void clickAction(EventContext context)
	{
		onClickAction?.Invoke(context);
	}

	private void swipeBegin()
	{
		// Each swipe handler passes the gesture itself so listeners can read its state; a null
		// action drops the event.
		if (swipeBeginAction != null)
		{
			swipeBeginAction(_swipeGesture);
		}
	}

	private void swipeMove()
	{
		if (swipeMoveAction != null)
		{
			swipeMoveAction(_swipeGesture);
		}
	}

	private void swipeEnd()
	{
		if (swipeEndAction != null)
		{
			swipeEndAction(_swipeGesture);
		}
	}

	public void exitEvent(){
		stopBattle();
	}

	public static BattleNode CreateInstance()
	{
		return (BattleNode)UIPackage.CreateObject("EducationUI","BattleNode");
	}

	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);

		// Indices 0 to 8 and transition 0 must follow the package's child order; any mismatch
		// makes a cast throw.
		humanLayer = (GComponent)GetChildAt(0);
		heroLayer = (BattleHeroParameterNode)GetChildAt(1);
		photoResultNode = (BattlePhotoResultNode)GetChildAt(2);
		effectLayer = (GComponent)GetChildAt(3);
		photoLayer = (GComponent)GetChildAt(4);
		topEffectLayer = (GComponent)GetChildAt(5);
		parameterNode = (BattleParameterNode)GetChildAt(6);
		cameraPanel = (GGraph)GetChildAt(7);
		closeButton = (GButton)GetChildAt(8);
		startAni = GetTransitionAt(0);
	}
}
}

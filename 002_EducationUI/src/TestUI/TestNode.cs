/*
 * Debug menu that shows each entry of a fixed action table as a row in a virtual list and runs the
 * matching private method on click. Construction runs the base build, which binds background and
 * adapterNode in ConstructFromXML, then awake wires the renderer and sets the row count. Each
 * rendered row takes its title from the table, and a click maps the row back to its table index
 * and passes the action name to ObjectConvert.invokeMethod with this object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TestUI
{
    public class TestNotification
    {
        /// <summary>
        /// Notification name whose value is the same text as the constant's name.
        /// </summary>
        public const string CopyUserId = "CopyUserId";
    }

    public class TestNode : FairyGUI.GComponent
    {

        /// <summary>
        /// Row table in display order: title is the text shown on the row, and action must equal
        /// the name of a parameterless method in this class, since that string is what gets invoked
        /// on click.
        /// </summary>
        List<Dictionary<string, object>> _actions = new List<Dictionary<string, object>>()
        {
            new Dictionary<string, object>()
            {
                {"title", "重置数据\n(有问题的话,需要重新打开游戏)"},
                {"action", "testResetData"},
            },
            new Dictionary<string, object>()
            {
                {"title", "添加金币100000000"},
                {"action", "testAddGold"},
            },
            new Dictionary<string, object>()
            {
                {"title", "添加宝石100000000"},
                {"action", "testAddGem"},
            },
            new Dictionary<string, object>()
            {
                {"title", "广告UI测试"},
                {"action", "testUIAds"},
            },
            new Dictionary<string, object>()
            {
                {"title", "测试数字转化"},
                {"action", "testNumberChange"},
            },
            new Dictionary<string, object>()
            {
                {"title", "评价提醒"},
                {"action", "testPopupRateWindow"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 Warning"},
                {"action", "triggerWarning"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 Error"},
                {"action", "triggerError"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 Success"},
                {"action", "triggerSuccess"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 Light"},
                {"action", "triggerLight"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 Medium"},
                {"action", "triggerMedium"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 Heavy"},
                {"action", "triggerHeavy"},
            },
            new Dictionary<string, object>()
            {
                {"title", "震动 SelectionChange"},
                {"action", "triggerSelectionChange"},
            },
        };

        public FairyGUI.GGraph background;
        public TestMAdapterNode adapterNode;

        public const string URL = "ui://szy81fhdqqb0g";
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // awake reads adapterNode, which the base build sets through ConstructFromXML, so it
            // has to come after the base call.
            this.awake();
        }

        public override void Dispose()
        {
            // Runs this class's cleanup before the base Dispose releases the component.
            this.onGObjectDestroy();
            base.Dispose();
        }

        private void awake() {
            // The renderer is in place before reload sets numItems, so every row the list builds
            // goes through listItemRenderer.
            adapterNode.list.itemRenderer =  (int index, FairyGUI.GObject item) => this.listItemRenderer(index, item);
            adapterNode.list.SetVirtual();

            this.reload ();
        }

        private void onGObjectDestroy()
        {

        }


        private void reload() {
            adapterNode.versionLabel.text = string.Format("Application version {0}",Application.version);
            // Setting numItems to the table size, 13 rows, makes the list render that many items,
            // creating only as many row objects as are visible since the list is virtual.
            adapterNode.list.numItems = this._actions.Count;
        }
        private void listItemRenderer(int index, FairyGUI.GObject item) {
            // index is the data index from the virtual list, so it points straight into _actions.
            Dictionary<string, object> dict = ListConvert.objectValue(this._actions, index);
            (item as TestCellNode).title = DictionaryConvert.stringValue(dict, "title");
            FairyGUI.GObject cell = item as TestCellNode;
            // A virtual list reuses row objects and calls this renderer again on each reuse;
            // removing the handler first keeps one click handler per row instead of one per
            // render.
            cell.onClick.Remove(this.DispatchTouchEvent);
            cell.onClick.Add(this.DispatchTouchEvent);
        }

        private void DispatchTouchEvent(FairyGUI.EventContext context) 
        {
            FairyGUI.GButton target = (context.sender as FairyGUI.GButton);
            // GetChildIndex gives the row's position among the objects currently shown, and
            // ChildIndexToItemIndex turns it into the table index; with item 5 in the first shown
            // row, a tap on the third shown row gives child 2, item 7, action triggerError.
            int selectIndex = this.adapterNode.list.ChildIndexToItemIndex (this.adapterNode.list.GetChildIndex(target));
            string action = DictionaryConvert.stringValue (this._actions [selectIndex], "action");
            // invokeMethod receives this object, the action string and null for arguments; every
            // method named in the table takes no parameters.
            ObjectConvert.invokeMethod (this, action, null);
        }

        private void testResetData()
        {
            // Every module except the one keyed userBase has SetUserDataTable called, then game
            // data is reloaded and cached settings cleared.
            foreach (var moduleData in ConfigHandler<ModuleManager>.Instance.moduleDatas)
            {
                if (moduleData.Key != "userBase")
                {
                    moduleData.Value.SetUserDataTable();
                }
            }
            ConfigHandler<ModuleManager>.Instance.ReloadGameData();
            SingletonData<SettingManager>.Instance.CleanCacheData();

            // Open windows are hidden before the current scene, named by SettingManager, is
            // reloaded.
            SingletonData<PopupManager>.Instance.HideAllWindow();
            SingletonData<PopupManager>.Instance.ReloadEducationScene(SingletonData<SettingManager>.Instance.currentSceneName);
        }

        private void testAddGold()
        {
            EducationUI.EducationNode.Instance.mainData.addGold(100000000);
        }

        private void testAddGem()
        {
            EducationUI.EducationNode.Instance.mainData.addGem(100000000);
        }

        /// <summary>
        /// The haptic helpers below have their rows; the reload helper is not in the action table,
        /// so it runs only if an entry names it.
        /// </summary>
        private void triggerWarning()
        {
            TapticEngine.TriggerWarning();
        }

        private void triggerError()
        {
            TapticEngine.TriggerError();
        }

        private void triggerSuccess()
        {
            TapticEngine.TriggerSuccess();
        }

        private void triggerLight()
        {
            TapticEngine.TriggerLight();
        }

        private void triggerMedium()
        {
            TapticEngine.TriggerMedium();
        }

        private void triggerHeavy()
        {
            TapticEngine.TriggerHeavy();
        }

        private void triggerSelectionChange()
        {
            TapticEngine.TriggerSelectionChange();
        }

        private void testReloadGame()
        {
            // Unlike testResetData, this calls DropDB instead of resetting modules one by one, and
            // ends in the loading scene rather than reloading the current one.
            ConfigHandler<ModuleManager>.Instance.DropDB();
            ConfigHandler<ModuleManager>.Instance.ReloadGameData();
            SingletonData<SettingManager>.Instance.CleanCacheData();
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
        }

        private void testNumberChange() {
            // Inputs step across each power of ten from 1000 up, e.g. 9999 then 10000, and end
            // with two digit strings far longer than a long can hold, all passed as text.
            List<string> inputs = new List<string>() { "1000" ,"9999","10000","99999","100000","999999","1000000","9999999","10000000","99999999","100000000","999999999","1000000000","9999999999","10000000000","99999999999","100000000000","999999999999","1000000000000","9999999999999","12345678901234567890123456890","1234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890" };
            foreach (string val in inputs) {
                // Each result is logged as number input=>output, with 999 passed as toMPString's
                // second argument.
                Debug.Log (string.Format("number {0}=>{1}", val, ObjectConvert.toMPString(val,999)));
            }
        }

        private void testUIAds() {
            // Opens a new EnergyAddWindow through the PopupManager singleton; testPopupRateWindow
            // does the same with a RateWindow.
            SingletonData<PopupManager>.Instance.ShowWindow(new EnergyAddWindow());
        }

        private void testPopupRateWindow() {
            SingletonData<PopupManager>.Instance.ShowWindow(new RateWindow());
        }

        public static TestNode CreateInstance()
        {
            return (TestNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestNode");
        }

        public TestNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            background = (FairyGUI.GGraph)GetChildAt(0);
            // adapterNode must be a TestMAdapterNode, so TestUIBinder has to register it before
            // this node is created; awake depends on this field.
            adapterNode = (TestMAdapterNode)GetChildAt(1);
        }
    }
}

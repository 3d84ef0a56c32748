/*
 * The popup is built once in OnInit. While it is shown, it listens for changes to the ads count
 * and ticks a one-second timer for the refresh countdown. OnHide undoes both, so a hidden window
 * keeps no subscription or timer. reload redraws every label, and updateTime redraws only the
 * countdown.
 */
using EducationUI;
using EnergyAddUI;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The energy-add popup (EnergyAddUI.EnergyAddMainNode): a rewarded ad adds the configured energy,
/// a limited number of times until the daily refresh shown in the time label.
/// </summary>
public class EnergyAddWindow : PopupWindow
{
    private EnergyAddNode _node;

    private EducationData mainData
    {
        get { return EducationNode.Instance.mainData; }
    }

    private EnergyAddData addData
    {
        get { return mainData.energyAddData; }
    }

    protected override void OnInit()
    {
        CacheManager.AddPackage("EnergyAddUI");
        EnergyAddMainNode node = EnergyAddMainNode.CreateInstance();
        node.MakeFullScreen();
        _node = node.adapterNode.mainNode;
        _node.adsBtn.onClick.Add(adsBtnEvent);
        _node.closeButton.onClick.Add(() => CloseWindowDoEvent(null));
        contentPane = node;
    }

    protected override void OnShown()
    {
        addData.changeCountEvent += reload;
        // A repeat count of 0 makes the timer fire every second until OnHide removes it.
        Timers.inst.Add(1, 0, updateTime);
        reload();
    }

    protected override void OnHide()
    {
        addData.changeCountEvent -= reload;
        Timers.inst.Remove(updateTime);
    }

    private void reload()
    {
        _node.titleLabel.text = Common.LocalizedStringForKey("Energy");
        _node.countLabel.text = "+" + addData.config.count;
        // The remaining count is clamped at 0, so a negative count reads as none left.
        _node.descLabel.text = string.Format(Common.LocalizedStringForKey("Watch an ad to get {0} energy ({1} left today)"), addData.config.count, Mathf.Max(0, addData.remainAdsCount));
        _node.adsBtn.title = Common.LocalizedStringForKey(addData.hasRemainAdsCount ? "Watch" : "No more ads today");
        updateTime(null);
    }

    private void updateTime(object param)
    {
        // A refresh 3700 seconds away shows "01:01:40". Once it has passed, remain clamps to 0 and
        // shows "00:00:00".
        int remain = Mathf.Max(0, addData.refreshObject.targetTime - NTPManger.Instance.time);
        _node.timeLabel.text = string.Format(Common.LocalizedStringForKey("Refills in {0}"), System.TimeSpan.FromSeconds(remain).ToString(@"hh\:mm\:ss"));
    }

    private void adsBtnEvent()
    {
        // With no ads left, the button stays visible but starts no ad.
        if (!addData.hasRemainAdsCount)
        {
            return;
        }
        EducationNode.Instance.playRewardedVideoAd("免费能量", "adsBtn", result =>
        {
            // Energy is added only when the ad reports success, so a failed or skipped ad adds
            // nothing.
            if (result)
            {
                mainData.addEnergyByAddData(addData);
            }
        });
    }
}

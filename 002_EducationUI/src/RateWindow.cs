/*
 * Builds the rate popup in OnInit and stores the chosen star count in the node's status
 * controller, which rating reads back. Each star is wired to selectRating with its 1-based count.
 */
using FairyGUI;
using RateUI;
using UnityEngine;

/// <summary>
/// The rate popup (RateUI.RateMainNode): the stars choose a rating, the rate button opens the
/// store's review page, the full-screen button behind the panel closes it.
/// </summary>
public class RateWindow : PopupWindow
{
    private RateNode _rateNode;
    private GButton[] _stars;

    public int rating
    {
        get { return _rateNode.status.selectedIndex; }
    }

    protected override void OnInit()
    {
        CacheManager.AddPackage("RateUI");
        RateMainNode node = RateMainNode.CreateInstance();
        node.MakeFullScreen();
        _rateNode = node.adapterNode.mainNode;
        _stars = new GButton[] { _rateNode.star1, _rateNode.star2, _rateNode.star3, _rateNode.star4, _rateNode.star5 };
        for (int i = 0; i < _stars.Length; i++)
        {
            // Each lambda needs its own copy of the count. If they captured i, every star would
            // see the loop's final value, 5.
            int stars = i + 1;
            _stars[i].onClick.Add(() => selectRating(stars));
        }
        _rateNode.titleLabel.text = Common.LocalizedStringForKey("Enjoying the game? Rate us!");
        _rateNode.rateBtn.title = Common.LocalizedStringForKey("Rate");
        _rateNode.rateBtn.onClick.Add(rateBtnEvent);
        node.adapterNode.fullScreenCloseButton.onClick.Add(() => CloseWindowDoEvent(null));
        contentPane = node;
    }

    private void selectRating(int stars)
    {
        // For example, stars = 3 sets the status index to 3 and selects stars 0, 1 and 2, leaving
        // 3 and 4 off.
        _rateNode.status.selectedIndex = stars;
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].selected = i < stars;
        }
    }

    private void rateBtnEvent()
    {
        // The review page opens whatever rating was chosen, and then the popup closes.
        Application.OpenURL(CommonConfig.GetReviewUrl());
        CloseWindowDoEvent(null);
    }
}

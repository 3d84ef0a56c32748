/*
 * Builds an alert pane in code with a title, a message and two buttons, then centers it. OnInit
 * assembles the pane from the Label and Button helpers. Each button's click hands
 * CloseWindowDoEvent a callback that runs the stored action, skipping it when that action is null.
 */
using System;
using FairyGUI;

/// <summary>
/// A question with an OK and a cancel button; either button closes the window and then runs its
/// action (which may be null).
/// </summary>
public class SimpleAlertWindow : PopupWindow
{
    private readonly string _title;
    private readonly string _message;
    private readonly Action _ok;
    private readonly Action _cancel;

    public SimpleAlertWindow(string title, string message, Action ok, Action cancel)
    {
        _title = title;
        _message = message;
        _ok = ok;
        _cancel = cancel;
    }

    protected override void OnInit()
    {
        GComponent pane = new GComponent();
        pane.name = "SimpleAlertNode";
        pane.SetSize(1200, 640);
        pane.AddChild(Label("titleLabel", _title, 40));
        pane.AddChild(Label("messageLabel", _message, 160));
        // The buttons are 400 wide, so in the 1200-wide pane OK spans x 660–1060 on the right and
        // Cancel spans x 140–540 on the left.
        pane.AddChild(Button("okButton", "OK", _ok, 660));
        pane.AddChild(Button("cancelButton", "Cancel", _cancel, 140));
        contentPane = pane;
        Center();
    }

    private GTextField Label(string name, string text, float y)
    {
        GTextField label = new GTextField();
        label.name = name;
        label.text = text;
        label.SetXY(60, y);
        return label;
    }

    private GButton Button(string name, string titleKey, Action action, float x)
    {
        GButton button = new GButton();
        button.name = name;
        // Button titles go through localization by key, while the label texts are shown exactly as
        // given.
        button.title = Common.LocalizedStringForKey(titleKey);
        button.SetSize(400, 140);
        button.SetXY(x, 440);
        button.onClick.Add(() => CloseWindowDoEvent(() =>
        {
            if (action != null)
            {
                action();
            }
        }));
        return button;
    }
}

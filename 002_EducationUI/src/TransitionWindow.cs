using GameLib.NotificationCenter;
using TransitionUI;

/// <summary>
/// Covers a scene switch (TransitionUI.TransitionNode) until the new scene posts
/// "TransitionCloseWindowNotification". The back key does not close it.
/// </summary>
public class TransitionWindow : PopupWindow
{
    public const string CloseNotification = "TransitionCloseWindowNotification";

    protected override void OnInit()
    {
        CacheManager.AddPackage("TransitionUI");
        TransitionNode node = TransitionNode.CreateInstance();
        node.MakeFullScreen();
        contentPane = node;
    }

    public override bool CanQuit()
    {
        return false;
    }

    protected override void OnShown()
    {
        NotificationCenter.Default.Register(CloseNotification, this, msg => CloseWindowDoEvent(null));
        ((TransitionNode)contentPane).adapterNode.ani.Play();
    }

    protected override void OnHide()
    {
        NotificationCenter.Default.RemoveRegister(CloseNotification, this);
    }
}

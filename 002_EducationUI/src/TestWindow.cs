using TestUI;

/// <summary>
/// The developer test popup (TestUI.TestNode): its rows run test actions; the close button hides it.
/// </summary>
public class TestWindow : PopupWindow
{
    protected override void OnInit()
    {
        CacheManager.AddPackage("TestUI");
        TestNode node = TestNode.CreateInstance();
        node.MakeFullScreen();
        node.adapterNode.closeButton.onClick.Add(() => CloseWindowDoEvent(null));
        contentPane = node;
    }
}

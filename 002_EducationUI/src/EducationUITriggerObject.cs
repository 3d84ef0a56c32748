/// <summary>
/// A display refresh that is flagged any number of times in a frame and run once.
/// </summary>
public class EducationUITriggerObject
{
    public int key;

    public System.Action action;

    public bool trigger;

    public void triggerAction()
    {
        trigger = false;
        action?.Invoke();
    }
}

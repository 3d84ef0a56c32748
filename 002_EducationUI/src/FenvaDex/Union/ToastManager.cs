using FairyGUI;

namespace FenvaDex.Union
{
    /// <summary>
    /// Shows a line of text in the middle of the screen, above everything, for two seconds; a new
    /// toast replaces the one showing.
    /// </summary>
    public class ToastManager : Singeton<ToastManager>
    {
        private const float Duration = 2f;

        private GTextField _toast;

        public void ShowToast(string message)
        {
            Log.D("Toast: " + message);
            if (_toast == null)
            {
                _toast = new GTextField();
                _toast.name = "Toast";
                _toast.touchable = false;
            }
            _toast.text = message;
            GRoot.inst.AddChild(_toast);
            _toast.sortingOrder = int.MaxValue;
            _toast.Center();
            Timers.inst.Add(Duration, 1, hide);
        }

        private void hide(object param)
        {
            _toast.RemoveFromParent();
        }
    }
}

/**
 *@brief file for DelayObject 
 */
public delegate void DelayObjectUpdate();

public class DelayObject
{
    public float totalDelay = 0;          // total delay       
    public float currentDelay = 0;        // current delay
    /// <summary>
    /// Starts at float.MaxValue, so the callback effectively never fires until delay is set.
    /// </summary>
    public float delay = float.MaxValue;  // delay
    public bool paused = false;
    public DelayObjectUpdate onUpdateCall;
    public bool reset = true;

    public DelayObject()
    {
        // A no-op default, so onUpdateCall is not null before a caller assigns one.
        onUpdateCall = updateCall;
        currentDelay = 0;
        delay = float.MaxValue;
    }

    public virtual void update(float dt) {
        if (paused) {
            return;
        }

        totalDelay += dt;
        currentDelay += dt;

        if (currentDelay < delay) {
            return;
        }
        // With delay 1 and dt 0.4, the callback fires on the third update. With reset, the count
        // restarts at 0 (dropping the 0.2 overshoot); without it, the callback fires on every
        // later update.
        if (reset) {
            currentDelay = 0;
        }
        onUpdateCall();
    }

    void updateCall() {
    }
}

/// <summary>
/// A plain (non-MonoBehaviour) singleton: Instance is created on first use and OnInit runs once.
/// </summary>
public class SingletonData<T> where T : SingletonData<T>, new()
{
    static T _instance;

    public static T Instance {
        get {
            if (_instance == null) {
                _instance = new T();
                _instance.OnInit();
            }
            return _instance;
        }
    }

    protected virtual void OnInit() {
    }
}

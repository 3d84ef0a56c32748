namespace FenvaDex.Union
{
    /// <summary>
    /// Lazy singleton of the SDK function scripts: a SingletonData, so Instance is made on first use.
    /// </summary>
    public class Singeton<T> : SingletonData<T> where T : Singeton<T>, new()
    {
    }

    /// <summary>
    /// One function script per menu section; it runs the item with this id.
    /// </summary>
    public interface IFunctionDispatcher
    {
        void FunctionDispatch(string itemNameId);
    }

    public static class Log
    {
        public static void D(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void E(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    public static class TimeUtil
    {
        /// <summary>
        /// Unix time in milliseconds, as digits.
        /// </summary>
        public static string GetTimeStamp()
        {
            return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }
    }

    /// <summary>
    /// Keeps the logged-in account's OpenID across runs; empty until a login stores one.
    /// </summary>
    public static class LiteDataUtil
    {
        private const string OpenIdKey = "LightGameOpenId";

        public static void SetOpenId(string openId)
        {
            UnityEngine.PlayerPrefs.SetString(OpenIdKey, openId);
            UnityEngine.PlayerPrefs.Save();
        }

        public static string GetOpenId()
        {
            return UnityEngine.PlayerPrefs.GetString(OpenIdKey, string.Empty);
        }
    }
}

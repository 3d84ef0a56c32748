/*
 * Opens a mail composer through an Android ACTION_SENDTO intent, filled in with a recipient, a
 * localized subject and a body. mailFeedback builds the subject and, when no text is supplied, a
 * line with the app version, device model and OS; sendFeedback and sendMail both pass straight to
 * androidSendMail.
 */
using UnityEngine;

public class Feedback {
    public static void mailFeedback (string toMail, string feedbackString = null) {
        var subject = string.Format (Common.LocalizedStringForKey ("{0} feedback"), Common.LocalizedStringForKey ("AppName"));
        var message = string.Empty;
        var feedback = string.Empty;

        // Only null gets the diagnostic line; an empty string is sent as it is.
        if (feedbackString == null) {
            message = string.Format (Common.LocalizedStringForKey ("version:{0}, device:{1}, system:{2}"), Application.version, SystemInfo.deviceModel ?? "unknown", SystemInfo.operatingSystem ?? "unknown");
        } else {
            message = feedbackString;
        }

        // The empty feedback string fills sendMail's message parameter and the built text fills
        // its feedback parameter, so the body becomes an empty line followed by that text.
        sendMail (toMail, subject, feedback, message, Common.LocalizedStringForKey ("OkTitle"), Common.LocalizedStringForKey ("CancelTitle"), Common.LocalizedStringForKey ("OkTitle"));
    }

    public static void sendFeedback (string toMail, string subject,
        string message, string feedback,
        string okTitle, string cancelTitle, string confirmTitle) {
        androidSendMail (toMail, subject, message, feedback);
    }

    public static void sendMail (string toMail, string subject, string message, string feedback,
        string okTitle, string cancelTitle, string confirmTitle) {
        androidSendMail (toMail, subject, message, feedback);
    }

    public static void androidSendMail (string toMail, string subject, string message, string feedback) {
        // Any exception from the Java bridge is caught and only logged, so callers get no failure
        // signal.
        try {
            var content = string.Format ("{0}\n{1}", message, feedback);
            // With ACTION_SENDTO, the mailto: scheme limits the handlers to mail apps.
            var uri = string.Format ("mailto:{0}", toMail);

            // using declarations release these Java references when the try block exits, on
            // success or failure.
            using var intentClass = new AndroidJavaClass ("android.content.Intent");
            using var intentObject = new AndroidJavaObject ("android.content.Intent");

            intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SENDTO"));

            using var uriClass = new AndroidJavaClass ("android.net.Uri");
            using var uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", uri);

            intentObject.Call<AndroidJavaObject> ("setData", uriObject);
            intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), content); // 保存文字

            using var unityActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            // The intent is started from Unity's current activity, read as a static field of the
            // player class.
            unityActivity.GetStatic<AndroidJavaObject> ("currentActivity").Call ("startActivity", intentObject);
        } catch {
            Debug.LogWarning ("AndroidSendMail failed");
        }
    }
}

/*
 * Captures the screen to a PNG in persistent storage and hands it, with a level-specific help
 * message, to the Android share chooser; it can also share a plain-text invitation.
 * ShareScreenshotWithText starts the capture coroutine. That coroutine waits for the frame to
 * render, writes the file and calls Share, which builds an ACTION_SEND intent through the Java
 * bridge. The takingScreenshot flag is set at the start and cleared at the end of that coroutine,
 * so repeat taps return at once until the share has been launched.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class NativeShare : MonoBehaviour {


    /// <summary>
    /// Appended to Application.persistentDataPath, so each capture overwrites the previous file.
    /// </summary>
    public string ScreenshotName = "screenshot.png";
	public GameObject loadingObject;

    private bool takingScreenshot;
	
	public void ShareScreenshotWithText(string text)
	{
        if (takingScreenshot)
            return;
		SoundManager.instance.PlayButtonSound();
        takingScreenshot = true;
        StartCoroutine(ScreenshotAndShare(text));
        AnalyticsManager.LogEvent("Social", "AskFriend", 0);
    }

    private IEnumerator ScreenshotAndShare(string shareText)
    {
        // ReadPixels must run after rendering finishes, or it would copy an incomplete frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();
		loadingObject.SetActive (true);
        byte[] dataToSave = screenShot.EncodeToPNG();
        // Destroyed right after encoding, since only the PNG bytes are needed from here on.
        Destroy(screenShot);
        string destination = Application.persistentDataPath + "/" + ScreenshotName;
        File.WriteAllBytes(destination, dataToSave);
		loadingObject.SetActive (false);
        Share(destination);

        takingScreenshot = false;
    }

    public void ShareLink()
    {
		SoundManager.instance.PlayButtonSound();
        string shareText = "This game is absolutely addictive, join me ";
		string url = "https://play.google.com/store/apps/details?id=com.torvemex.zemoji";
        string bodyText = shareText + url;
        string subject = Application.productName;

        // Builds a text-only ACTION_SEND intent; createChooser lets the user pick the target app,
        // and the current Unity activity starts it.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), bodyText);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", chooser);
    }

    /// <summary>
    /// LoadImageIntoTexture resizes the 4x4 placeholder texture to the size of the downloaded
    /// image.
    /// </summary>
    IEnumerator Load(string url)
    {
        Texture2D tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(tex);
    }

    void Share(string imagePath)
    {
		string url = "https://play.google.com/store/apps/details?id=com.torvemex.zemoji";

        // Level and stage name come from the shared Global arrays at the current stage index, so
        // the message matches whatever level is active when Share runs.
        string shareText = "Help me solve Level "+Global.levelNumber[Global.stageNumber]+" in Stage " + Global.stageNames[Global.stageNumber] + ", " + url;
		string subject = "Can you help in Words to Emojis";
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", chooser);
    }
}

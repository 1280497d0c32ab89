/*
 * Shows the listed objects only when the running player matches the platform chosen in the
 * Inspector and hides them otherwise; any player that is not iPhone, the editor included, counts
 * as Android.
 */
using UnityEngine;

public enum ZPlatforms
{
    Android,
    iOS
}

public class PlatformSpecicfic : MonoBehaviour {
    public ZPlatforms platform;
    public GameObject[] pObjects;

    void Awake()
    {
        ZPlatforms current = Application.platform == RuntimePlatform.IPhonePlayer ? ZPlatforms.iOS : ZPlatforms.Android;
        SetActive(pObjects, platform == current);
    }


    static void SetActive(GameObject[] objects, bool active)
    {
        if (objects == null || objects.Length == 0)
        {
            return;
        }
        foreach (var go in objects)
        {
            if (go != null)
            {
                go.SetActive(active);
            }
        }
    }

}

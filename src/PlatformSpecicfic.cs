using UnityEngine;

public class PlatformSpecicfic : MonoBehaviour {
    public ZPlatforms platform;
    public GameObject[] pObjects;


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

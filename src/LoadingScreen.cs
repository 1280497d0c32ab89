/*
 * Loading overlay reached through a lazily found static instance. StartLoading shows the loading
 * object and fades the overlay to white over 0.4 s. StopLoading fades it back to transparent and
 * hides the object once that fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{

    static LoadingScreen instance;

    public RectTransform imageLeft, imageRight, imageOverlay;
    public Image image;
    public Text loadingText;
    public GameObject loadingObject;

    public static LoadingScreen Instance()
    {
        // Searches the scene only while no instance is cached; if none exists, it logs an error
        // and returns null.
        if (!instance)
        {
            instance =  FindObjectOfType(typeof(LoadingScreen)) as LoadingScreen;
            if (!instance)
            {
                Debug.LogError("There needs to be one active LoadingScreen script on a GameObject in your scene.");
            }
        }
        return instance;
    }

    public void StartLoading()
    {
        image.color = new Color(1, 1, 1, 0);
        LeanTween.color(imageOverlay, Color.white, 0.4f);
        loadingObject.SetActive(true);
    }

    public void StopLoading()
    {
        LeanTween.color(imageOverlay, new Color(1, 1, 1, 0), 0.4f).setOnComplete(DisableLoading);
    }

    void DisableLoading()
    {
        loadingObject.SetActive(false);
    }
}

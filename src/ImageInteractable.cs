using UnityEngine;
using UnityEngine.UI;

public class ImageInteractable : MonoBehaviour {

    private Image image;
    private Color disableColor =new Color32(200,200,200,128);
	// Use this for initialization
	void Awake () {
        image = GetComponent<Image>();

	}
	
    public void SetInteractable(bool enable)
    {
		if (enable) {
			image.color = Color.white;
		} else {
			image.color = disableColor;
		}
    }
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Moves one reel symbol down each frame and wraps it back to the top, so a column of these symbols
 * loops. The CammStateElements button event starts it at speed; after a delay it stops, snaps to a
 * 160-unit cell and bounces. Subscription follows OnEnable and OnDisable, so a disabled symbol
 * ignores presses.
 */
using UnityEngine;
using UnityEngine.UI;
public class StateElement : MonoBehaviour
{
    public float speed;
    public float _speed;
    public bool callSettle=true;

    void OnEnable()
    {
        CammStateElements.ButtonDelegateEvent += Refill;

    }

    void OnDisable()
    {
        CammStateElements.ButtonDelegateEvent -= Refill;

    }
    // Start is called before the first frame update
    void Start()
    {
        transform.SetSiblingIndex(UnityEngine.Random.Range(0,5));
       
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.down * Time.deltaTime * _speed);

        // Below -880 the symbol moves up by 800, which is five 160-unit cells.
        if(GetComponent<RectTransform>().anchoredPosition3D.y < -(5.5f * 160))
        {
            GetComponent<RectTransform>().anchoredPosition3D += Vector3.up * 5 * 160;
        }
    }

    public void Refill()
    {
        _speed = speed;
        callSettle = true;

        // The delay is cut to whole seconds: a speed of 110 gives 110 / 25 = 4.4, so 4 s.
        Invoke("Called", (int)(speed / 25));
    }

    void Called()
    {
        _speed = 0;
        Vector3 endposition = GetComponent<RectTransform>().anchoredPosition3D;

        // Snaps to the nearest cell centre at 160k - 80; e.g. y = -230 gives (-150 / 160) → -1
        // after rounding, so y = -240.
        endposition.y = Mathf.Round((GetComponent<RectTransform>().anchoredPosition3D.y + 80) / 160);
        endposition.y = endposition.y * 160 - 80;


        transform.GetComponent<RectTransform>().anchoredPosition3D = endposition;
        Debug.Log(gameObject.name + "+" + transform.parent.name);
        // From the snapped spot, tweens 550 units up over 0.2 s and then back once.
        LeanTween.moveLocalY((transform.gameObject), transform.GetComponent<RectTransform>().anchoredPosition3D.y + 550, 0.2f).setDelay(0f).setLoopPingPong(1).setEase(LeanTweenType.easeInOutQuad);
        
       
    }
}

using UnityEngine;

/// <summary>
/// Rains copies of a prefab from above the screen to below it; each copy is destroyed when it lands.
/// </summary>
public class FallingAnimation : MonoBehaviour
{
    public static FallingAnimation instace;

    public GameObject emojiPrefab;
    public GameObject coinPrefab;
    public int count = 20;

    void Awake()
    {
        instace = this;
    }

    public void EmojiRain()
    {
        Rain(emojiPrefab);
    }

    public void CoinRain()
    {
        Rain(coinPrefab);
    }

    void Rain(GameObject prefab)
    {
        for (int i = 0; i < count; i++)
        {
            float x = Random.Range(0, Screen.width);
            GameObject copy = Instantiate(prefab, new Vector3(x, Screen.height + 100, 0), Quaternion.identity);
            copy.transform.SetParent(transform, true);
            LeanTween.move(copy, new Vector3(x, -100, 0), Random.Range(15, 30) * 0.1f).setDelay(Random.Range(0, 10) * 0.1f).setDestroyOnComplete(true);
        }
    }
}

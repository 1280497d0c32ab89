using UnityEngine;

public class RotateInfinite : MonoBehaviour {
    public float speed = 10.0f;


    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0f, 0f, speed * Time.deltaTime);
    }
}

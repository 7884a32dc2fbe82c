using UnityEngine;

/// <summary>
/// Spins a loading indicator at rotateSpeed degrees per second, e.g. 200 gives a turn in 1.8 s.
/// </summary>
public class LoadingCircle : MonoBehaviour
{
    public float rotateSpeed = 200f;
    private RectTransform rectComponent;

    // Use this for initialization
    void Start()
    {
        rectComponent = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class GravityAlphaOffset : MonoBehaviour
{
    public AnimationCurve Offset;
    public float Rate;

    private Image _image;

    // Start is called before the first frame update
    void Start()
    {
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled sideways tilt is clamped to [-1, 1]; e.g. x 0.3 with Rate 5 gives 1.
        var angle = Mathf.Clamp(GravityController.Instance.Value.x * Rate, -1, 1);
        var a = Offset.Evaluate(angle);
        // Color is a struct, so edit a copy and assign it back.
        var color = _image.color;
        color.a = a;
        _image.color = color;
    }
}

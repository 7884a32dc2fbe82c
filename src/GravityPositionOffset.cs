/*
 * Each physics step, moves the object from its start position by gravity × Offset × Rate on each
 * axis, clamped to ±Offset. For example, Offset.x 10, Rate.x 2 and gravity x 0.3 give 6.
 */
using UnityEngine;

public class GravityPositionOffset : MonoBehaviour {

    public Vector3 Offset;
    public Vector3 Rate;

    private Vector3 mOrignalValue;

    void Start()
    {
        mOrignalValue = transform.localPosition;
    }

    void FixedUpdate()
    {
        Vector3 offsetVect = new Vector3(
            Mathf.Clamp(Offset.x * GravityController.Instance.Value.x * Rate.x, -Offset.x, Offset.x),
            Mathf.Clamp(Offset.y * GravityController.Instance.Value.y * Rate.y, -Offset.y, Offset.y),
            Mathf.Clamp(Offset.z * GravityController.Instance.Value.z * Rate.z, -Offset.z, Offset.z)
            );
        offsetVect = offsetVect + mOrignalValue;
        transform.localPosition = offsetVect;
    }
}

/*
 * Slides a list of transforms sideways by device tilt. Each frame Update reads the gyroscope
 * attitude with z and w negated, turns its yaw into a factor from 0 to 1, and eases every target's
 * local x toward a point between -1 and 1, scaled by its Multiplier and Direction. TurnOff
 * disables the gyro and snaps every target back to x 0.
 */
using UnityEngine;
using System.Collections.Generic;
using SyreVik.Framework;

public class GyroController : MonoBehaviour
{
    [System.Serializable]
    public class GyroControllable
    {
        public Transform Target;
        public float Multiplier = 1f;
        public int Direction = -1;

        public void UpdatePos(float factor, float destX)
        {
            Vector3 inPos = Target.localPosition;
            // Example: factor 0.25 with Multiplier 1 and Direction -1 gives Lerp(-1, 1, 0.25) =
            // -0.5, times -1 = 0.5.
            destX = Mathf.Lerp(LEFT_LIMIT, RIGHT_LIMIT, factor) * Multiplier * Direction;

            // Lerping by deltaTime covers only a fraction of the remaining distance each frame, so
            // targets ease toward the destination instead of jumping.
            inPos.x = Mathf.Lerp(inPos.x, destX, Time.deltaTime);
            Target.localPosition = inPos;
        }

        public void Reset()
        {
            Vector3 inPos = Target.localPosition;
            inPos.x = 0f;
            Target.localPosition = inPos;
        }
    }

    private const float LEFT_LIMIT = -1f;
    private const float RIGHT_LIMIT = 1f;

    [Range(-1f, 1f)] public float DestX;
    public List<GyroControllable> Objects;

    private Quaternion ConvertRotation(Quaternion q)
    {
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    void TurnOn(object data)
    {
        Input.gyro.enabled = true;
    }

    void TurnOff(object data)
    {
        Input.gyro.enabled = false;
        DestX = 0f;
        foreach (GyroControllable g in Objects)
        {
            g.Reset();
        }
    }

    // Use this for initialization
    void Start()
    {
        Input.gyro.enabled = true;
        Debug.Log("Gyro is enable");
    }

    // Update is called once per frame
    void Update()
    {
        if (!Input.gyro.enabled)
            return;

        Quaternion quaternion = ConvertRotation(Input.gyro.attitude);
        float yaw = quaternion.eulerAngles.y;
        if (yaw == 180)
            return;

        float destFactor = 0f;
        // The first branch takes yaws strictly between 90 and 270, so the second branch only sees
        // 270 and up. For example, yaw 135 gives 0.375, yaw 300 gives Lerp(1, 0.5, 0.667) ≈ 0.667,
        // and yaw 45 gives 0.375.
        if (yaw > 90f && yaw < 270f)
        {
            destFactor = Mathf.Lerp(0f, 1f, yaw / 360f);
        }
        else if (yaw > 180f)
        {
            destFactor = Mathf.Lerp(1f, 0.5f, (yaw - 180f) / 180f);
        }
        else
        {
            destFactor = Mathf.Lerp(0.5f, 0f, yaw / 180f);
        }

        foreach (GyroControllable g in Objects)
        {
            g.UpdatePos(destFactor, DestX);
        }
    }
}

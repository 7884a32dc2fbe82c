/*
 * A singleton, found in the scene or created on first use, that copies the gyroscope's gravity
 * vector into Value each physics step while the gyro is enabled. Active switches Input.gyro on or
 * off for the whole app, and Start turns it on. Value keeps its last reading once the gyro is off.
 */
using UnityEngine;

public class GravityController : MonoBehaviour {

    public Vector3 Value;

    private static GravityController stInstance;

    void Start()
    {
        Input.gyro.enabled = true;
    }

    public bool Active
    {
        get
        {
            return Input.gyro.enabled;
        }
        set
        {
            Input.gyro.enabled = value;
        }
    }

    void FixedUpdate()
    {
        if (Input.gyro.enabled) {
            Value = Input.gyro.gravity;
        }
    }

    public static GravityController Instance
    {
        get {
            if(stInstance == null) {
                stInstance = FindObjectOfType<GravityController>();

                if(stInstance == null) {
                    GameObject gameObject = new GameObject("GrayityController");
                    stInstance = gameObject.AddComponent<GravityController>();
                }
            }

            return stInstance;
        }
    }
}

/*
 * Declares UnityEvent subclasses that carry a Color or three floats, a serializable data class,
 * and a MonoBehaviour whose Start and Update are empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



[Serializable]
public class ColorChangedEvent : UnityEvent<Color>
{ }

public class HSVChangedEvent : UnityEvent<float, float, float>
{ }

[Serializable]

public class TestClass
{
    public string myString;
    public GameObject go;
    public string go_id;
    public Vector3 somePosition;
    /// <summary>
    /// Each new instance gets its own three-element array.
    /// </summary>
    public int[] myArray = { 2, 43, 12 };
    public Color color;
}
public class TestCompression : MonoBehaviour 
{
	// Use this for initialization
		void Start () 
	{
		
	}
	
	// Update is called once per frame
		void Update () 
	{
		
	}
}

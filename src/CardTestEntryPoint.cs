/*
 * Empty behaviour; its Start and Update do nothing.
 */
using SyreVik.Framework;
using SyreVik.UUI;
using UnityEngine;

public class CardTestEntryPoint : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
}

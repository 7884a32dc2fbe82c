/*
 * Keeps a scroll offset that grows by Speed per second each frame and copies it into every
 * non-null BackgroundController in BgCtrlList. The static OffsetValue reads or writes that offset
 * through the most recently awakened instance, and returns 0 when there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class Background : MonoBehaviour
{
	private static Background _stInstance = null;
	
	public Animator Animator;
	public List<BackgroundController> BgCtrlList;
	
	public float Offset;
	
	[Tooltip("移動速度")]
	public float Speed;
	
	
	public static float OffsetValue {
		set {
			if (_stInstance != null) {_stInstance.Offset = value;}
		}
		get {
			if (_stInstance != null) {return _stInstance.Offset;}
			return 0f;
		}
	}
	
	private void Awake()
	{
		_stInstance = this;
	}
	
	// Use this for initialization
	private void Start ()
	{
		
	}
	
	// Update is called once per frame
	private void Update ()
	{	
		if (BgCtrlList == null)
			return;
		
		Offset += Speed * Time.deltaTime;
		
		for (int i = 0; i < BgCtrlList.Count; i++) {
			BackgroundController bgCtrl = BgCtrlList[i];
			if (bgCtrl == null)
				continue;
			
			bgCtrl.Offset = Offset;
		}
	}
	
	
	private void OnDestroy()
	{
		// The static reference is cleared only if it still points here, so destroying an older
		// instance does not detach a newer one.
		if (_stInstance == this)
		{
			_stInstance = null;
		}
	}
}

/*
 * Extension methods that move a GameObject or Transform so it appears at one of nine screen
 * anchors. Every public overload forwards to DoScreenPlacement, using Vector2.zero for the edge
 * inset and Camera.main for the camera when those arguments are omitted. DoScreenPlacement turns
 * the anchor plus the pixel inset into a screen point. It converts that point to world space at
 * the target's current depth from the camera and assigns the result to the target's position.
 * MonoPInvokeCallbackAttribute is also declared here; it takes a Type argument and stores nothing.
 */
using System;
using UnityEngine;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}
public static class ScreenPlacementExtension
{
	#region GameObject方法
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		// Without a camera argument this uses Camera.main. If no main camera is found, reading its
		// transform fails with a null reference.
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}
	
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="renderingCamera">將對象的渲染任務交予的攝像機。</param>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="pixelsFromEdge">距離螢幕邊緣的像素數量。</param>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}
	
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="pixelsFromEdge">距離螢幕邊緣的像素數量。</param>
	/// <param name="renderingCamera">將對象的渲染任務交予的攝像機。</param>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}
	#endregion
	
	#region Transform方法
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		DoScreenPlacement(target, position, Vector2.zero, Camera.main);
	}
	
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="renderingCamera">將對象的渲染任務交予的攝像機。</param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target, position, Vector2.zero, renderingCamera);
	}
	
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="pixelsFromEdge">距離螢幕邊緣的像素數量。</param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target, position, pixelsFromEdge, Camera.main);
	}
	
	/// <summary>
	/// 將對象放置在螢幕指定位置。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="pixelsFromEdge">距離螢幕邊緣的像素數量。</param>
	/// <param name="renderingCamera">將對象的渲染任務交予的攝像機。</param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target, position, pixelsFromEdge, renderingCamera);
	}
	#endregion
	
	#region 全實作方法
	/// <summary>
	/// 將對象放置在螢幕指定位置（全實作）。
	/// </summary>
	/// <param name="target">要放置的對象。</param>
	/// <param name="position">放置的位置。</param>
	/// <param name="pixelsFromEdge">距離螢幕邊緣的像素數量。</param>
	/// <param name="renderingCamera">將對象的渲染任務交予的攝像機。</param>
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 desiredWorldPosition = Vector3.zero;
		// ScreenToWorldPoint's z is the distance in front of the camera, taken here as target z
		// minus camera z. For example, a camera at z -10 and a target at 0 give 10, so the target
		// keeps its depth. This equals the view distance only when the camera faces straight along
		// +z.
		float zDis = -renderingCamera.transform.position.z + target.position.z;
		
		switch (position)
		{
		case ScreenPosition.UpperLeft:
			// Upper anchors measure the y inset down from the top edge, and Left anchors measure
			// the x inset in from the left edge.
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDis));
			break;
		case ScreenPosition.UpperMiddle:
			// Screen.width / 2 is integer division, so a width of 1081 gives 540. Middle anchors
			// add the x inset, which shifts the target to the right.
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width / 2) + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.UpperRight:
			// Right anchors subtract the x inset from the screen width, which moves the target
			// left from the right edge.
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.Left:
			// The vertically centred anchors subtract the y inset from half the height, so a
			// positive y moves the target downward.
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, (Screen.height / 2) - pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.Middle:
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width / 2) + pixelsFromEdge.x, (Screen.height / 2) - pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.Right:
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, (Screen.height / 2) - pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.LowerLeft:
			// Lower anchors measure the y inset up from the bottom edge.
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.LowerMiddle:
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width / 2) + pixelsFromEdge.x, pixelsFromEdge.y, zDis)); break;
		case ScreenPosition.LowerRight:
			desiredWorldPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, zDis)); break;
		}
		
		// A ScreenPosition value not listed above leaves desiredWorldPosition at Vector3.zero, so
		// the target moves to the world origin.
		target.transform.position = desiredWorldPosition;
	}
	#endregion
}

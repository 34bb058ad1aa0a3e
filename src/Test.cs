/*
 * Test component that, each frame, moves the "pierceItem" object onto this UI element's plane
 * using the canvas camera and the main camera.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	Canvas canvas;
	RectTransform rectTransform;
	Transform tfCube;

	void Start () {
		rectTransform = transform as RectTransform;
		canvas = GameObject.Find("UIRoot(Clone)").GetComponent<Canvas>();
		Debug.Log(canvas.worldCamera.gameObject.name);
		tfCube = GameObject.Find("pierceItem").transform;
	}

	public Vector2 WordToScenePoint(Vector3 wordPosition) {
		UnityEngine.UI.CanvasScaler cScaler=GameObject.Find("UIRoot(Clone)").GetComponent<UnityEngine.UI.CanvasScaler>();
		var xScale=cScaler.referenceResolution.x;
		var yScale=cScaler.referenceResolution.y;
		// Blends the width and height ratios by matchWidthOrHeight. For example, a screen width of
		// 1280 over a reference of 640 with match 0 gives scale 2, so screen point (400, 300)
		// returns (200, 150).
		float scale = Screen.width/cScaler.referenceResolution.x*(1-cScaler.matchWidthOrHeight)+Screen.height/cScaler.referenceResolution.y*cScaler.matchWidthOrHeight;        
		Vector2 screenpos = RectTransformUtility.WorldToScreenPoint(Camera.main,wordPosition);
		return new Vector2(screenpos.x/scale, screenpos.y/scale);
    }


	void Update () {
		Debug.Log(canvas.worldCamera.WorldToScreenPoint(transform.position) + "  " + Input.mousePosition);
		Vector3 newPos;

		// Takes this element's screen position from the canvas camera and casts it from
		// Camera.main onto the rect's plane. The cube moves only when that ray hits the plane.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
			rectTransform,
			canvas.worldCamera.WorldToScreenPoint(transform.position),
			Camera.main,
			out newPos
		)) {
			tfCube.position = newPos;
		}
	}
}

/*
 * Keeps the orthographic camera's visible width at targetWidth world pixels, 768 on iPad models
 * and 640 elsewhere, and applies this sizing again every frame once Awake has run.
 */
using UnityEngine;

public class CameraSetting : MonoBehaviour {
    public static int targetWidth = 640;  //Width
    public static int targetWidthPad = 768;  //Width
    public static float pixelsToUnits = 100f;
    public static float Ratio = (float)Screen.width / Screen.height;
	public UIMng uiMng;
	private bool init;

	void Awake()
	{
		init = false;
        if (SystemInfo.deviceModel.Contains("iPad")) targetWidth = targetWidthPad;
	    else targetWidth = 640;
		// This is the view height that keeps the width fixed: a 1080x1920 screen gives
		// round(640/1080*1920)=1138, so orthographicSize is 5.69.
		int viewHeight = Mathf.RoundToInt((float)targetWidth / Screen.width * Screen.height);
		camera.orthographicSize = viewHeight / pixelsToUnits / 2;
		uiMng.Init();
		init = true;
	}

	void Update()
	{
		if(init)
		{
    		int viewHeight = Mathf.RoundToInt((float)targetWidth / Screen.width * Screen.height);
    		camera.orthographicSize = viewHeight / pixelsToUnits / 2;
		}
	}
}

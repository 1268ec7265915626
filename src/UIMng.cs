/*
 * Converts the screen size to world units and pins the top bar and menus to the screen edges.
 */
using UnityEngine;

public class UIMng : MonoBehaviour {

    public GameObject[] TopObj;
    public GameObject[] MainMenus;
    public GameObject StartMainMenus;
    public GameObject ResultMainMenus;

    static public float RMMY, scrnWidth, scrnHeight;

    public void Init()
    {
        // The shorter side maps to half of CameraSetting.targetWidth, so scrnWidth : scrnHeight
        // keeps the screen's aspect, for example 1 : 2 for 1080x2160. UiCtr needs Init to have run
        // first.
        float ratio = Mathf.Min(Screen.width, Screen.height) / (CameraSetting.targetWidth / 2.0f);
        scrnWidth = Screen.width / ratio / CameraSetting.pixelsToUnits;
        scrnHeight = Screen.height / ratio / CameraSetting.pixelsToUnits;
    }
    public void UiCtr()
    {
        for(int i = 0; i < TopObj.Length; i++)
        {
            Vector3 pos = TopObj[i].transform.position;
            pos.y = scrnHeight - 0.48f;
            TopObj[i].transform.position = pos;
        }

        for (int i = 0; i < MainMenus.Length; i++)
        {
            Vector3 pos = MainMenus[i].transform.position;
            pos.y = -scrnHeight - 0.5f;
            MainMenus[i].transform.position = pos;
        }

        Vector3 pos1 = StartMainMenus.transform.position;
        // Any Area other than exactly "JP", null included, places the menu 0.8 lower; only JP gets
        // a banner from InitAd.
        if (DataMng.Area == "JP") { 
            pos1.y = -scrnHeight + 1.8f;
        }else {
            pos1.y = -scrnHeight + 1.0f;
        }
        StartMainMenus.transform.position = pos1;

        if (DataMng.Area == "JP") {
            RMMY = -scrnHeight + 1.8f;
        }else {
            RMMY = -scrnHeight + 1.0f;
        }
    }
}

/*
 * Pause control: tapping StopBtn clears GmMng.startFlag and shows the overlay; tapping the overlay
 * resumes and hides it.
 */
using UnityEngine;

public class GmMenu : MonoBehaviour {

	public GameObject PauseObj;

	void OnMouseUp()
	{
		if(PlayerPrefs.GetInt("setSoundFlag") == 0) SoundMng.btnTap.Play();
		if(name == "StopBtn")
		{
			GmMng.startFlag = false;
			PauseObj.SetActive(true);
		}
		if(name == "PauseObj")
		{
			GmMng.startFlag = true;
			gameObject.SetActive(false);
		}
	}
}

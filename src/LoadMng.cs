/*
 * Plays the opening logo and then hands over to the start screen, and to the tutorial on a first
 * run. With restartFlag set, the logo sequence runs at once and ends the loader. Otherwise the
 * logo tween's oncomplete calls LogoEnd, which polls DataMng once a second until data are ready or
 * a tutorial is needed, then runs the same slide-up, fade and music steps. The loader destroys
 * itself at the end of either path.
 */
using UnityEngine;
using System.Collections;

public class LoadMng : MonoBehaviour 
{
		public GameObject StartScene;
		public GameObject TutorialScene;
		public GameObject MainLogo;
		public GameObject Background;
		public static bool	restartFlag;//リロード用

		IEnumerator Start()
		{
				if (restartFlag)
				{
						float time = 0.7f;
						// The logo eases into the centre, then 1.5 s later slides up to y 2.8 as
						// the start screen is created.
						iTween.MoveTo(MainLogo, iTween.Hash("x", 0, "y", 0, "time", 1.2, "easeType", "easeOutBack"));
						yield return new WaitForSeconds(1.5f);
						iTween.MoveTo(MainLogo, iTween.Hash("x", 0, "y", 2.8, "time", time, "easeType", "linear"));
						Instantiate(StartScene);
						yield return new WaitForSeconds(time);
						iTween.ColorTo(Background, iTween.Hash("a", 0, "time", time, "easeType", "linear"));
						yield return new WaitForSeconds(time);
						// Music plays only when setBgmFlag is 0.
						if(PlayerPrefs.GetInt("setBgmFlag") == 0){
							SoundMng.mainBgm.volume = 0.8f;
							SoundMng.mainBgm.Play();
						}
						Destroy(gameObject);

				}
				else
				{
						yield return new WaitForSeconds(0.5f);
						iTween.MoveTo(MainLogo, iTween.Hash("x", 0, "y", 0, "time", 2, "oncomplete", "LogoEnd", "oncompletetarget", gameObject, "easeType", "easeInOutBack"));
				}
		}
		IEnumerator LogoEnd()
		{
				while (true)
				{
						// initFlag is checked first, so if both flags are set the tutorial is
						// skipped.
						if (DataMng.initFlag)
						{
								float time;
								if (restartFlag)
								{
										time = 0.5f;
								}
								else
								{
										time = 0.7f;
								}
								// The steps take 0.5 s each on restart and 0.7 s otherwise.
								yield return new WaitForSeconds(time);
								iTween.MoveTo(MainLogo, iTween.Hash("y", 2.8, "time", time, "easeType", "linear"));
								Instantiate(StartScene);
								yield return new WaitForSeconds(time);
								iTween.ColorTo(Background, iTween.Hash("a", 0, "time", time, "easeType", "linear"));
								yield return new WaitForSeconds(time);
								if(PlayerPrefs.GetInt("setBgmFlag") == 0){
									SoundMng.mainBgm.Play();
								}
								Destroy(gameObject);

						}
						else if (DataMng.ttrlFlag)
						{
								float time = 0.7f;
								yield return new WaitForSeconds(time);
								iTween.MoveTo(MainLogo, iTween.Hash("y", 2.8, "time", time, "easeType", "linear"));
								Instantiate(StartScene);
								GameObject ttrl = (GameObject)Instantiate(TutorialScene);
								yield return new WaitForSeconds(time);
								iTween.ColorTo(Background, iTween.Hash("a", 0, "time", time, "easeType", "linear"));
								yield return new WaitForSeconds(time);
								if(PlayerPrefs.GetInt("setBgmFlag") == 0){
									SoundMng.mainBgm.Play();
								}
								// TtrlMng.StartCtr is called only after the fade, so the tutorial
								// character starts walking once the screen is clear.
								ttrl.GetComponent<TtrlMng>().StartCtr();
								yield return new WaitForSeconds(time);
								Destroy(gameObject);
						}
						// Nothing is ready yet, so it checks again in 1 s.
						yield return new WaitForSeconds(1f);
				}
		}
}

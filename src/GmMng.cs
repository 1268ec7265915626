/*
 * Runs one round: it sets speed and counters from saved data, then spawns enemies, coins and two
 * kinds of power-up on timed random loops while drawing score and coin digits. Shared statics
 * (startFlag, overFlag, ChrSpeed, ScrCnt, CoinCnt) are read and written by other scripts. StageMng
 * starts StartCtr by name on the first release, and every spawner skips its spawn while startFlag
 * is false, so clearing startFlag pauses play. GameOverCtr stops the loops by name, saves score
 * and coins, and opens the result scene.
 */
using UnityEngine;
using System.Collections;

public class GmMng : MonoBehaviour
{
		public GameObject ResultScene;
		public GameObject PauseObj;
	
		public GameObject Chara;
		public GameObject Enemy;
		public GameObject Coin;
		public GameObject SpeedItem;
		public GameObject MiniItem;
		public GameObject Stage;
		public GameObject StopBtn;
		public SpriteRenderer RecObj;
		//Score
		public static int ScrCnt;
		public GameObject ScrObj;
		public SpriteRenderer[] ScrDigs;
		public Sprite[] ScrNums;
		//Coin
		public GameObject CoinObj;		//所持数$表示用
		public static int CoinCnt;		//所持数		
		public SpriteRenderer[] CoinDigs;			
		//初期化用
		float StageWidth;
		float StageHeight;
		bool SpeedDispFlag;
		bool MiniDispFlag;
		//参照用
		public static float ChrSpeedDefault;
		public static float ChrSpeed;
		public static bool startFlag;
		public static bool overFlag;
		void Awake()
		{
				// Stage size is kept in hundredths of a world unit so integer Random.Range can
				// pick positions; a height of 10 gives 1000 - 100 = 900.
				StageWidth = UIMng.scrnWidth * 100;
				StageHeight = UIMng.scrnHeight * 100 - 100;
				if (PlayerPrefs.GetInt("setVideoFlag") == 0)
						RecObj.enabled = true;
				GmInit();
		}
		void GmInit()
		{
				// Column 3 of the character row is read in tenths, so "20" gives speed 2.0.
				ChrSpeed = float.Parse(ClctDB.data[DataMng.ChrNo, 3]) / 10;
				ChrSpeedDefault = ChrSpeed;
				startFlag = false;
				overFlag = false;
				ScrCnt = 0;
				CoinCnt = DataMng.CoinCnt;
				ScoreCtr();
				CoinCntCtr();
		}
	
		public void ScoreCtr()
		{
				Vector3 pos = ScrObj.transform.position;
				// Shifts the score 0.6 right per extra digit: 123 has 3 digits, so x = -2.8 + 1.2
				// = -1.6.
				pos.x = -2.8f + 0.6f * (ScrCnt.ToString().Length - 1);
				ScrObj.transform.position = pos;
				Functions.DispNumber(ScrCnt, 4, ScrDigs, null, ScrNums);
		}
		public void CoinCntCtr()
		{
				Functions.DispNumber(CoinCnt, 4, CoinDigs, null, ScrNums);
		}
		IEnumerator StartCtr()
		{
				// The first enemy appears before startFlag is set.
				yield return StartCoroutine(EnemyInit());
				startFlag = true;
				StartCoroutine("CoinCtr");
				StartCoroutine("SpeedItemCtr");
				StartCoroutine("MiniItemCtr");
				while (true)
				{
						// Integer Random.Range excludes its maximum, so this gives 15 to 39
						// tenths, 1.5 to 3.9 s between enemies; above 50 points the gap falls to
						// 0.6 to 0.9 s.
						int time = Random.Range(15, 40);
						if (ScrCnt > 50)
						{
								time = Random.Range(6, 10);
						}
						else if (ScrCnt > 40)
						{
								time = Random.Range(8, 15);
						}
						else if (ScrCnt > 30)
						{
								time = Random.Range(10, 20);
						}
						else if (ScrCnt > 20)
						{
								time = Random.Range(10, 25);
						}
						else if (ScrCnt > 10)
						{
								time = Random.Range(12, 30);
						}
						else if (ScrCnt > 5)
						{
								time = Random.Range(15, 35);
						}
						yield return new WaitForSeconds(time / 10f);
						if (startFlag)
								StartCoroutine("EnemyInit");
				}
		}
		
		IEnumerator EnemyInit()
		{
				// With StageWidth 640, x runs from -320 to 319 and becomes -3.2 to 3.19 in world
				// units.
				int x = Random.Range(-(int)(StageWidth / 2), (int)(StageWidth / 2));
				int[] random = new int[] { -1, 1 };
				int r = Random.Range(0, random.Length);
				// Size is 0.70 to 1.00.
				float enemySize = Random.Range(70, 101) / 100f;
				float max = 30;
				// The speed cap follows the player's base speed but never exceeds 30 tenths.
				if (ChrSpeedDefault * 10 / 1.3f <= max)
						max = Mathf.RoundToInt(ChrSpeedDefault * 10 / 1.3f);	//プレイヤースピードに合わせた出現率
				// Scales the cap by 2 - size: with base speed 2.0 the cap is round(15.38) = 15,
				// and a 0.7 enemy gets 19.5, truncated to 19, for speeds of 1.0 to 1.8.
				max *= 1 - enemySize + 1;//敵の大きさに合わせて幅を調整	
				int s = Random.Range(10, (int)max);
				float enemySpeed = s / 10f;	//敵スピード
				GameObject enemy = (GameObject)Instantiate(Enemy);
				enemy.transform.parent = gameObject.transform;
				GameObject child = enemy.transform.FindChild("Enemy").gameObject;
				child.GetComponent<EnemyMng>().Chara = Chara;
				child.GetComponent<EnemyMng>().gmMng = GetComponent<GmMng>();
				child.GetComponent<EnemyMng>().Speed = enemySpeed;
				child.GetComponent<EnemyMng>().Size = enemySize;
				// Multiplying the prefab's y by -1 or 1 spawns the enemy at the top or the bottom.
				child.transform.position = new Vector3(x / 100f, child.transform.position.y * random[r], child.transform.position.z);
				yield return new WaitForEndOfFrame();
		}
		IEnumerator CoinCtr()
		{
			while (true)
			{
				// The 40 and 50 margins keep pickups off the screen edges.
				int stageW = (int)(StageWidth / 2 - 40);
				int stageH = (int)(StageHeight / 2 - 50);
				float x = Random.Range(-stageW, stageW) / 100f;
				float y = Random.Range(-stageH, stageH) / 100f;
				float time = Random.Range(20, 60) / 10f;
				yield return new WaitForSeconds(time);
				// The loop keeps running while paused and leaves only once startFlag is false and
				// overFlag is set.
				if (startFlag)
				{
					GameObject coin = (GameObject)Instantiate(Coin);
					coin.transform.position = new Vector3(x, y, -0.1f);
					coin.GetComponent<CoinMng>().gmMng = GetComponent<GmMng>();
					coin.transform.parent = gameObject.transform;
				}
				else if (overFlag) break;
			}
		}
		IEnumerator SpeedItemCtr()
		{
				float time = Random.Range(30, 80) / 10f;
				yield return new WaitForSeconds(time);
				while (true)
				{
						time = Random.Range(30, 100) / 10f;
						yield return new WaitForSeconds(time);
						int Lottery = Random.Range(0, 100);
						// Values 0 to 39 out of 0 to 99 give a 40% chance per try.
						if (Lottery < 40)
						{
								int stageW = (int)(StageWidth / 2 - 40);
								int stageH = (int)(StageHeight / 2 - 50);
								float x = Random.Range(-stageW, stageW) / 100f;
								float y = Random.Range(-stageH, stageH) / 100f;
								if (startFlag)
								{
										GameObject item = (GameObject)Instantiate(SpeedItem);
										item.transform.position = new Vector3(x, y, -0.1f);
										item.GetComponent<CoinMng>().gmMng = GetComponent<GmMng>();
										item.transform.parent = gameObject.transform;
										// Stops after one spawn, so only one of these items
										// appears until SpeedItemGet starts the spawner again.
										break;
								}
						}
						if (overFlag)
								break;
				}
		}
	
		IEnumerator SpeedItemGet()
		{
				StopCoroutine("SpeedItemCtr");
				// Boosts speed by half, 2.0 to 3.0, then subtracts the same amount 7 s later
				// rather than resetting it.
				float addSpeed = ChrSpeed * 0.5f;
				ChrSpeed += addSpeed;
				SoundMng.mainBgm.pitch = 1.4f;
				yield return new WaitForSeconds(7f);
				ChrSpeed -= addSpeed;
				SoundMng.mainBgm.pitch = 1f;
				// 5 s more pass before the spawner restarts.
				yield return new WaitForSeconds(5f);
				StartCoroutine("SpeedItemCtr");
		}
		IEnumerator MiniItemCtr()
		{
				float time = Random.Range(30, 80) / 10f;
				yield return new WaitForSeconds(time);
				while (true)
				{
						time = Random.Range(30, 100) / 10f;
						yield return new WaitForSeconds(time);
						int Lottery = Random.Range(0, 100);
						if (Lottery < 40)
						{
								int stageW = (int)(StageWidth / 2 - 40);
								int stageH = (int)(StageHeight / 2 - 50);
								float x = Random.Range(-stageW, stageW) / 100f;
								float y = Random.Range(-stageH, stageH) / 100f;
								if (startFlag)
								{
										GameObject item = (GameObject)Instantiate(MiniItem);
										item.transform.position = new Vector3(x, y, -0.1f);
										item.GetComponent<CoinMng>().gmMng = GetComponent<GmMng>();
										item.transform.parent = gameObject.transform;
										break;
								}
						}
						if (overFlag)
								break;
				}
		}
		IEnumerator MiniItemGet()
		{
				StopCoroutine("MiniItemCtr");
				if (PlayerPrefs.GetInt("setSoundFlag") == 0)
						SoundMng.itemOn.Play();
				iTween.ScaleTo(Chara, iTween.Hash("x", 0.5, "y", 0.5, "time", 0.5, "easeType", "linear"));
				yield return new WaitForSeconds(0.5f);
				// Once the 0.5 s tween ends, its final scale is copied into CharaMng's sx and sy.
				Chara.GetComponent<CharaMng>().sx = 0.5f;
				Chara.GetComponent<CharaMng>().sy = 0.5f;
				yield return new WaitForSeconds(5f);
				if (PlayerPrefs.GetInt("setSoundFlag") == 0)
						SoundMng.itemOff.Play();
				iTween.ScaleTo(Chara, iTween.Hash("x", 1.0, "y", 1.0, "time", 0.5, "easeType", "linear"));
				yield return new WaitForSeconds(0.5f);
				Chara.GetComponent<CharaMng>().sx = 1f;
				Chara.GetComponent<CharaMng>().sy = 1f;
				yield return new WaitForSeconds(5f);
				StartCoroutine("MiniItemCtr");
		}
		
		IEnumerator GameOverCtr()
		{
				StopCoroutine("StartCtr");
				StopCoroutine("CoinCtr");
				StopCoroutine("SpeedItemCtr");
				StopCoroutine("MiniItemCtr");
				StopCoroutine("MiniItemGet");
				startFlag = false;
				StageMng.tapFlag = false;
				// Setting processFlag blocks CoinGetMenu presses while the round closes.
				CmnMng.processFlag = true;
				SoundMng.mainBgm.pitch = 1f;
				// Fades the music out over 0.8 s before the HUD is hidden.
				iTween.AudioTo(SoundMng.bgmObj, iTween.Hash("volume", 0, "time", 0.8, "easeType", "linear"));
				yield return new WaitForSeconds(1f);
				//リザルト用にスコアとコインを記録
				StopBtn.SetActive(false);
				ScrObj.SetActive(false);
				CoinObj.SetActive(false);
				Stage.collider2D.enabled = false;
				RsltMng.Score = ScrCnt;
				// The score is sent to RankingMng only when it beats the saved best.
				if (ScrCnt > PlayerPrefs.GetInt("recBestScr"))
				{
						PlayerPrefs.SetInt("recBestScr", ScrCnt);
						RankingMng.ReportScore(ScrCnt);
				}
				DataMng.CoinCnt = CoinCnt;
				PlayerPrefs.SetInt("recCoinCnt", DataMng.CoinCnt);
				GameObject rslt = (GameObject)Instantiate(ResultScene);
				rslt.GetComponent<RsltMng>().GameScene = gameObject;
				float time = 1f;
				//現在のフィギュアの中央に配置
				iTween.MoveTo(Chara, iTween.Hash("x", 0, "y", 2.7, "z", -7.8, "time", time, "easeType", "linear"));
				iTween.RotateTo(Chara, iTween.Hash("x", 0, "y", 0, "z", 0, "time", time, "easeType", "linear"));
				iTween.ScaleTo(Chara, iTween.Hash("x", 1.4, "y", 1.4, "time", time, "easeType", "linear"));
				yield return new WaitForSeconds(1.2f);
				// A running Everyplay recording is stopped and tagged with the score, and its
				// sharing dialog is shown.
				if (Everyplay.IsRecording())
				{
						Everyplay.StopRecording();
						Everyplay.SetMetadata("score", ScrCnt);
						Everyplay.ShowSharingModal();
						RecObj.enabled = false;
				}
		}
	
		void Update()
		{
				if (RuntimePlatform.Android == Application.platform)
				{
						// On Android, the back key toggles pause by flipping startFlag and
						// PauseObj, except after game over.
						if (Input.GetKeyDown(KeyCode.Escape))
						{
								if (!overFlag)
								{
										if (startFlag)
										{
												startFlag = false;
												PauseObj.SetActive(true);
						
										}
										else
										{
												startFlag = true;
												PauseObj.SetActive(false);
						
										}
								}
								return;
						}
				}
		}
}

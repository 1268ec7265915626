/*
 * Runs one chasing enemy. StartCtr starts a bob on the parent, then after 0.1 s scales the enemy
 * by Size, sets the chase time and enables chasing. Update steers it at Speed toward the character
 * and counts that time down. When the time runs out it stops chasing and Escape makes it fade,
 * flee, score a point and deactivate. Touching the character during play ends the game.
 */
using UnityEngine;
using System.Collections;

public class EnemyMng : MonoBehaviour {

	public GmMng gmMng;
	public GameObject Chara;
	public SpriteRenderer Dash;
	public float Speed;
	private Vector3 Scale;
	public float Size;
	private Vector3 Rotation;
	private float waitTime;
	private bool  chaseFlag;

	void Awake()
	{
		chaseFlag = false;
		Scale = gameObject.transform.localScale;
		Rotation = gameObject.transform.eulerAngles;
		StartCoroutine("StartCtr");
	}

	IEnumerator StartCtr()
	{
		iTween.MoveTo(transform.parent.gameObject, iTween.Hash("y",0.2, "time", 0.3, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.1f);
		Scale.x *= Size;
		Scale.y *= Size;
		gameObject.transform.localScale = Scale;
		// The chase lasts about 9/Speed seconds, rounded to tenths: Speed 7 gives 90/7=12.86,
		// which rounds to 13, so 1.3 s.
		waitTime = Mathf.RoundToInt(90/Speed)/10f;
		chaseFlag = true;
	}

	void Update ()
	{
		if(GmMng.startFlag == true && chaseFlag == true)
		{
			Dash.enabled = true;
			Vector3 CharaPos = Chara.transform.position - transform.position;
			if(CharaPos.x < 0){
				Scale.x = -1f*Size;
			}else{
				Scale.x = 1f*Size;
			}
			transform.localScale = Scale;

			if(CharaPos.y < 0){
				Rotation.z = -10*Scale.x;
			}else{
				Rotation.z = 5*Scale.x;
			}			
			transform.eulerAngles = Rotation;

			rigidbody2D.velocity = (Chara.transform.position - transform.position).normalized * Speed;
			waitTime-=Time.deltaTime;
			if(waitTime<0){
				chaseFlag = false;
				// Disabling the collider stops a fleeing enemy from ending the game.
				gameObject.collider2D.enabled = false;
				if(GmMng.startFlag == true) StartCoroutine("Escape");
			}
		}else{
			rigidbody2D.velocity = Vector3.zero;
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.name == "Chara" && GmMng.startFlag == true){
			rigidbody2D.velocity = Vector3.zero;
			GmMng.overFlag = true;
			// Bounce(false) on the character pauses its bob and step sound.
			c.SendMessage("Bounce", false);
			StopCoroutine("StartCtr");
			gmMng.StartCoroutine("GameOverCtr");
			if(PlayerPrefs.GetInt("setSoundFlag") == 0) gameObject.GetComponent<AudioSource>().Play();
		}
	}

	IEnumerator Escape()
	{
		// The enemy faces outward: left of x=0 it gets a negative scale.x and tweens to x=-5*Size,
		// and on the right it tweens to +5*Size.
		if(gameObject.transform.position.x < 0){
			Scale.x = -1f*Size;
		}else{
			Scale.x = 1f*Size;
		}
		transform.localScale = Scale;
		Rotation.z = 0;
		transform.eulerAngles = Rotation;
		Color32 c = GetComponent<SpriteRenderer>().color;
		// An alpha of 127 out of 255 makes the enemy and its dash about half transparent while it
		// leaves.
		c.a = 127;
		GetComponent<SpriteRenderer>().color = c;
		Dash.color = c;
		iTween.MoveTo(gameObject, iTween.Hash("x",5.0*Scale.x, "time", 1.2, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.6f);
		// Adds one point per escaped enemy, 0.6 s into the 1.2 s exit; the object is deactivated
		// 1.4 s after Escape starts.
		GmMng.ScrCnt++;
		gmMng.ScoreCtr();
		yield return new WaitForSeconds(0.8f);
		gameObject.SetActive(false);
	}

}

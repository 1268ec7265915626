/*
 * Moves the player sprite toward StageMng.tapPoint while GmMng.startFlag and StageMng.tapFlag are
 * both set, flipping and tilting it to face the move. In any other state it halts the sprite and
 * hides the dash effect. Bounce runs a bobbing iTween on the parent along with a repeating step
 * sound.
 */
using UnityEngine;
using System.Collections;

public class CharaMng : MonoBehaviour {

	public GameObject Chara;
	public GameObject DashObj;
	public SpriteRenderer Dash;
	public float sx;
	public float sy;
	private Vector3 scale;
	private Vector3 rotate;
	private AudioSource sound;

	void Awake()
	{
		Chara.GetComponent<SpriteRenderer>().sprite = ClctDB.img[DataMng.ChrNo];
		Chara.AddComponent("BoxCollider2D");
		Vector3 DashPos = DashObj.transform.position;
		// Puts the dash object at the character's left edge: the sprite centre x minus half the
		// sprite's world width.
		DashPos.x = Chara.transform.position.x -  Chara.GetComponent<SpriteRenderer>().bounds.size.x/2;
		DashObj.transform.position = DashPos;
		scale = transform.localScale;
		// Resets sx and sy to 1, replacing any inspector values; Update takes the facing scale
		// from them.
		sx    = 1;
		sy    = 1;
		rotate = transform.eulerAngles;
		sound = GetComponent<AudioSource>();
	}

	void Update ()
	{
		if(GmMng.startFlag == true && StageMng.tapFlag == true)
		{
			Dash.enabled = true;
			Vector3 dir = StageMng.tapPoint - transform.position;
			if(dir.x < 0){
				scale.x = -sx;
			}else{
				scale.x = sx;
			}
			scale.y = sy;
			transform.localScale = scale;


			// The tilt sign follows scale.x so the lean mirrors with facing: moving down-right
			// gives -10 degrees, down-left +10, and up-right 5.
			if(dir.y < 0){
				rotate.z = -10*scale.x;
			}else{
				rotate.z = 5*scale.x;
			}			
			transform.eulerAngles = rotate;

			// Stops within 0.1 units of the tap point so the sprite does not overshoot and
			// oscillate around it.
			if(Vector3.Distance(StageMng.tapPoint,transform.position) > 0.1f){
				rigidbody2D.velocity = dir.normalized * GmMng.ChrSpeed;
			}else{
				rigidbody2D.velocity = Vector3.zero;
			}
		}else{
			rigidbody2D.velocity = Vector3.zero;
			Dash.enabled = false;
		}
	}

	public void Bounce(bool move)
	{
		// The first call with no tween on the parent, and the game not over, starts a 0.2
		// ping-pong bob. After that, move true resumes the tween and its sound, and false pauses
		// them.
		if(transform.parent.gameObject.GetComponent<iTween>() == null && !GmMng.overFlag){
			iTween.MoveTo(transform.parent.gameObject, iTween.Hash("y",0.2, "time", 0.3, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
			if(PlayerPrefs.GetInt("setSoundFlag") == 0) StartCoroutine("BounceSound");
		}else if(move){
			iTween.Resume(transform.parent.gameObject);
			if(PlayerPrefs.GetInt("setSoundFlag") == 0) StartCoroutine("BounceSound");
		}else{
			iTween.Pause(transform.parent.gameObject);
			if(PlayerPrefs.GetInt("setSoundFlag") == 0) StopCoroutine("BounceSound");
		}
	}

	IEnumerator BounceSound()
	{
		// Repeats until Bounce(false) stops it, replaying the clip every 0.6 seconds.
		while(true){
			GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.6f);
		}
	}

}

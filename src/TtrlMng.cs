/*
 * Holds the tutorial's shared state: moveCnt chooses which MovePoint the character walks to,
 * moveFlag lets it walk, and point holds the current target. TtrlCharaMng calls SecondStep when
 * the first leg ends and EndCtr when the second does.
 */
using UnityEngine;
using System.Collections;

public class TtrlMng : MonoBehaviour
{
		public GameObject CharaObj;
		public GameObject Chara;
		public GameObject[] MovePoint;
		public GameObject HandObj;
		public GameObject Text;
		public Sprite Good;
		public static int moveCnt;
		public static bool moveFlag;
		public static Vector3 point;
		void Awake()
		{
				// moveCnt is static, so it is reset on every load; moveFlag is not reset here.
				moveCnt = 0;
				point = MovePoint[0].transform.position;
		}
		public void StartCtr()
		{
				Chara.SendMessage("Bounce", true);
				moveFlag = true;
		}
		public void SecondStep()
		{
				moveCnt = 1;
				// Enables the second target's collider and shows the hand hint for the second leg.
				MovePoint[1].collider2D.enabled = true;
				point = MovePoint[1].transform.position;
				HandObj.SetActive(true);
		}
		public void EndCtr()
		{
				MovePoint[1].collider2D.enabled = false;
				Text.transform.position = new Vector3(0, -0.5f, -9.1f);
				Text.GetComponent<SpriteRenderer>().sprite = Good;
				StartCoroutine("CloseCtr");
		}
		IEnumerator CloseCtr()
		{
				float time = 0.7f;
				yield return new WaitForSeconds(time);
				Text.renderer.enabled = false;
				CharaObj.transform.position = new Vector3(0, 0, -9.1f);
				// Moves and scales the character to the centre over 0.7 s, then fades the whole
				// tutorial.
				iTween.ScaleTo(Chara, iTween.Hash("x", 1.8, "y", 1.8, "time", time, "easeType", "linear"));
				iTween.MoveTo(Chara, iTween.Hash("x", 0, "y", 1.8, "time", time, "easeType", "linear"));
				yield return new WaitForSeconds(1);
				iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", time, "easeType", "linear"));
				yield return new WaitForSeconds(time);
				// Saving setTutorialFlag as 1 marks the tutorial as done before the object is
				// destroyed.
				PlayerPrefs.SetInt("setTutorialFlag", 1);
				yield return new WaitForEndOfFrame();
				Destroy(gameObject);
		}
}

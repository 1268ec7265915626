/*
 * Runs a sprite button through press, slide off, slide back and release, and acts only if the
 * release lands on the same collider. StatsSet caches the resting position and color that every
 * reset returns to, so it must run before any press. CmnMng.clickFlag marks a press in progress
 * and CmnMng.processFlag blocks new presses while an action runs.
 */
using UnityEngine;

public class CoinGetMenu : MonoBehaviour
{
		public GameObject ParentScene;
		public GameObject Button;
		public SpriteRenderer[] Back;
		Vector3 posi;
		Color32 color;
		void StatsSet()
		{
				posi = Button.transform.position;
				color = Button.GetComponent<SpriteRenderer>().color;
				collider2D.enabled = true;
		}
		void OnMouseDown()
		{
				if (!CmnMng.clickFlag && !CmnMng.processFlag)
				{
						CmnMng.clickFlag = true;
						if (name != "BackBtn")
						{
								// Pressed look: shifted 0.03 left and down, Back[1] shown instead
								// of Back[0], and alpha 204 of 255.
								Button.transform.position = new Vector3(posi.x - 0.03f, posi.y - 0.03f, posi.z);
								Back[0].enabled = false;
								Back[1].enabled = true;
								color.a = 204;
								Button.GetComponent<SpriteRenderer>().color = color;
						}
				}
		}
		void OnMouseExit()
		{
				// Leaving while still held restores the resting look, and OnMouseEnter brings the
				// pressed look back.
				if (CmnMng.clickFlag && !CmnMng.processFlag)
				{
						if (name != "BackBtn")
						{
								Button.transform.position = posi;
								Back[0].enabled = true;
								Back[1].enabled = false;
								color.a = 255;
								Button.GetComponent<SpriteRenderer>().color = color;
						}
				}
		}
		void OnMouseEnter()
		{
				if (CmnMng.clickFlag && !CmnMng.processFlag)
				{
						if (name != "BackBtn")
						{
								Button.transform.position = new Vector3(posi.x - 0.03f, posi.y - 0.03f, posi.z);
								Back[0].enabled = false;
								Back[1].enabled = true;
								color.a = 204;
								Button.GetComponent<SpriteRenderer>().color = color;
						}
				}
		}
	
		void OnMouseUp()
		{
				// The pointer is hit-tested again because OnMouseUp goes to the pressed object
				// wherever the release happens.
				CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				CmnMng.collider2d = Physics2D.OverlapPoint(CmnMng.tapPoint);
				if (CmnMng.clickFlag)
				{
						if (name != "BackBtn")
						{
								MouseUpCtr();
								// Resets a different button found under the finger, which
								// carries CoinGetMenu.
								if (CmnMng.collider2d != null && name != CmnMng.collider2d.name && CmnMng.collider2d.name != ParentScene.name && CmnMng.collider2d.name != "BackBtn")
								{
										CmnMng.collider2d.gameObject.GetComponent<CoinGetMenu>().MouseUpCtr();
								}
						}
				}
				// Cleared on every release, even when processFlag blocks the action below.
				CmnMng.clickFlag = false;
		
				if (!CmnMng.processFlag)
				{	
						if (CmnMng.collider2d != null && CmnMng.collider2d.name == name)
						{
								CmnMng.processFlag = true;
								if (PlayerPrefs.GetInt("setSoundFlag") == 0)
								{
									SoundMng.btnTap.Play();
								}
								if (name == "BackBtn")
								{
										// BackBtn sends false to the parent's CloseCtr and
										// MenuBtn0 sends true.
										ParentScene.SendMessage("CloseCtr", false);
										CmnMng.processFlag = false;
								}
								if (name == "MenuBtn0")
								{
										ParentScene.SendMessage("CloseCtr", true);
										CmnMng.processFlag = false;
								}
						}
				}
		}
		public void MouseUpCtr()
		{
				Button.transform.position = posi;
				Back[0].enabled = true;
				Back[1].enabled = false;
				color.a = 255;
				Button.GetComponent<SpriteRenderer>().color = color;
		}
}

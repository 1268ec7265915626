/*
 * Lets the player steer the tutorial's second leg by holding a press: pressing sets
 * TtrlMng.moveFlag and resumes the hop, and releasing clears it.
 */
using UnityEngine;

public class TtrlTapMng : MonoBehaviour
{
		public GameObject Chara;
		public GameObject Hand;
		public SpriteRenderer Keep;
		void OnMouseDown()
		{
				TtrlMng.moveFlag = true;
				Hand.SetActive(false);
				Keep.enabled = true;
				Chara.SendMessage("Bounce", true);
		}
		void OnMouseUp()
		{
				// moveFlag may already be cleared by TtrlCharaMng when the leg ended, and then the
				// release does nothing.
				if (TtrlMng.moveFlag)
				{
						TtrlMng.moveFlag = false;
						Hand.SetActive(true);
						Keep.enabled = false;
						// The hop pauses on release, as the character stops moving.
						Chara.SendMessage("Bounce", false);
				}
		}
}

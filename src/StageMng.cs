/*
 * Turns presses on the stage into player steering: while held, Update moves a marker to the
 * pointer and stores it in tapPoint. Before the round starts, a release starts GmMng.StartCtr.
 */
using UnityEngine;

public class StageMng : MonoBehaviour
{
		public GmMng gmMng;
		public CharaMng charaMng;
		public GameObject TapObj;
		public static Vector3 tapPoint;
		public static bool tapFlag;
		void Awake()
		{
				tapFlag = false;
		}
		void OnMouseDown()
		{
				if (GmMng.startFlag)
				{
						tapFlag = true;
						TapObj.renderer.enabled = true;
						charaMng.Bounce(true);
				}
		}
		void Update()
		{
				if (tapFlag)
				{
						tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						TapObj.transform.position = new Vector3(tapPoint.x, tapPoint.y, -0.1f);
						// z is cleared after the marker is placed, so tapPoint lies in the z = 0
						// plane.
						tapPoint.z = 0;
				}
		}
		void OnMouseUp()
		{
				if (GmMng.startFlag)
				{
						tapFlag = false;
						charaMng.Bounce(false);
				}
				else if (!GmMng.overFlag)
				{
						// Started by name so that GmMng.GameOverCtr can stop it with
						// StopCoroutine("StartCtr").
						gmMng.StartCoroutine("StartCtr");
				}
				TapObj.renderer.enabled = false;
		}
}

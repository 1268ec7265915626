/*
 * Walks the tutorial character toward the point selected by TtrlMng.moveCnt while TtrlMng.moveFlag
 * is set. Each leg's end is reported back to TtrlMng. A looping hop tween on the parent runs while
 * it walks.
 */
using UnityEngine;

public class TtrlCharaMng : MonoBehaviour
{
		public TtrlMng ttrlMng;
		public GameObject DashObj;
		public SpriteRenderer Dash;
		public float sx;
		public float sy;
		float ChrSpeed = 2f;
		Vector3 scale;
		Vector3 rotate;
		void Awake()
		{
				gameObject.AddComponent("BoxCollider2D");
				Vector3 dashPos = DashObj.transform.position;
				// Places the dash effect at the sprite's left edge: centre x minus half the bounds
				// width.
				dashPos.x = transform.position.x - GetComponent<SpriteRenderer>().bounds.size.x / 2;
				DashObj.transform.position = dashPos;
				scale = transform.localScale;
				sx = 1;
				sy = 1;
				rotate = transform.eulerAngles;
		}
		void Update()
		{
				if (TtrlMng.moveFlag)
				{
						Dash.enabled = true;
						Vector3 dir = ttrlMng.MovePoint[TtrlMng.moveCnt].transform.position - transform.position;
						// A negative sx flips the sprite to face the target.
						if (dir.x < 0)
						{
								scale.x = -sx;
						}
						else
						{
								scale.x = sx;
						}
						scale.y = sy;
						transform.localScale = scale;
						// Leg 0 ends when the target is no longer more than 0.01 to the right, and
						// leg 1 when it is no longer more than 0.01 above, so overshooting also
						// ends the leg.
						if ((TtrlMng.moveCnt == 0 && dir.x > 0.01f) || (TtrlMng.moveCnt == 1 && dir.y > 0.01f))
						{
								rigidbody2D.velocity = dir.normalized * ChrSpeed;
						}
						else
						{
								rigidbody2D.velocity = Vector3.zero;
								Bounce(false);
								Dash.enabled = false;
								if (TtrlMng.moveCnt == 0)
								{
										ttrlMng.SecondStep();
								}
								else if (TtrlMng.moveCnt == 1)
								{
										ttrlMng.EndCtr();
								}
								// Clearing moveFlag here makes TtrlTapMng ignore the following
								// release.
								TtrlMng.moveFlag = false;
						}
				}
				else
				{
						rigidbody2D.velocity = Vector3.zero;
						Bounce(false);
						Dash.enabled = false;
				}
		}
		public void Bounce(bool move)
		{
				// On the first call a 0.2 ping-pong hop is created on the parent whatever move is;
				// later calls only pause or resume it.
				if (transform.parent.gameObject.GetComponent<iTween>() == null)
				{
						iTween.MoveTo(transform.parent.gameObject, iTween.Hash("y", 0.2, "time", 0.3, "loopType", iTween.LoopType.pingPong, "easeType", "linear"));
				}
				else
				{
						if (move)
						{
								iTween.Resume(transform.parent.gameObject);
						}
						else
						{
								iTween.Pause(transform.parent.gameObject);
						}
				}
		}
}

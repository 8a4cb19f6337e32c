/*
 * Moves movingObject back and forth between the first and last children whose names are all
 * digits, stepping through its Rigidbody2D in FixedUpdate with linear or eased motion. A one-time
 * offsetTime delay holds it still first. At each reversal it pauses for stopTime, showing
 * unitWait. Then it switches which of unitFromAToB and unitFromBToA is shown. Start must run
 * first, since it caches the endpoints and the body.
 */
namespace Calretro.Game.FxMove
{
	using UnityEngine;
	using System.Text.RegularExpressions;
	using System.Linq;
	using System.Collections.Generic;

	public class FxMove : MonoBehaviour
	{
		public float offsetTime = 0;

		public float stopTime = 0;

		[Tooltip("lower number is slower")]
		public float displacementTime = 1;
		public bool isLinearMove = false;

		[Tooltip("object rotated in movement direction")]
		public bool isDirection = false;

		public GameObject movingObject;

		Vector3 cellStop = Vector3.zero;
		
		Vector3 positionStart;
		Vector3 positionStop;
		
		float timer = 0;

		float currentStop = 0;

		float r;

		Transform tObject;
		Rigidbody2D rObject;

		float lastPingMove = 0;
		Direction lastDirection;

		[Space]
		public GameObject unitFromAToB;
		public GameObject unitFromBToA;

		[Space]
		public GameObject unitWait;

		GameObject currentUnitActive;

		public enum Direction
		{
			left,
			right,
		}
		
		public void OnDrawGizmos()
		{
			// Names sort as strings, so "10" comes before "2"; with ten or more points the drawn
			// endpoints are not the numeric first and last.
			List<Transform> p = transform.Cast<Transform>().Where(t => Regex.IsMatch(t.name, "^[0-9]*$")).OrderBy(t => t.name).ToList();
			if(p.Count < 2)
			{
				return;
			}

			Gizmos.color = Color.white;
			Gizmos.DrawSphere(p.First().position, 0.1f);

			Gizmos.color = Color.red;
			Gizmos.DrawSphere(p.Last().position, 0.1f);
		}
		
		public void Start()
		{
			timer = 0;

			List<Transform> list = transform.Cast<Transform>().Where(t => Regex.IsMatch(t.name, "^[0-9]*$")).OrderBy(t => t.name).ToList();

			// First throws if no child has a digit-only name; with one such child, start and stop
			// are the same point.
			Transform t1 = list.First(), t2 = list.Last();

			positionStart	= t1.localPosition;
			positionStop	= t2.localPosition;

			rObject = movingObject.GetComponent<Rigidbody2D>();

			if(rObject != null)
			{
				rObject.isKinematic = true;
			}

			tObject = movingObject.transform;

			// Endpoints are local offsets added to this object's world position.
			tObject.position = this.transform.position + positionStart;

			if (isDirection)
			{
				// rotate by 90z to Left
				var direction = Quaternion.AngleAxis(-90, Vector3.back) * (positionStop - positionStart).normalized;
				tObject.rotation = Quaternion.FromToRotation(tObject.rotation * Vector3.up, direction);
			}

			currentUnitActive = unitFromAToB;
		}

		public void FixedUpdate()
		{
			float dt = Time.fixedDeltaTime;

			if (offsetTime > 0)
			{
				rObject.velocity = Vector2.zero;
				offsetTime -= dt;

				return;
			}

			if(currentStop > 0)
			{
				currentStop -= dt;
				return;
			}

			timer += dt;

			CurrentActive(true);
			WaitActive(false);

			// PingPong runs p from 0 to 1 and back; with displacementTime 1 each leg takes one
			// second.
			float p = Mathf.PingPong(timer * displacementTime, 1);
			
			if (!isLinearMove)
			{
				// 1 − sin(πp + π/2) equals 1 − cos(πp), and halving maps it to 0 at p = 0, 0.5 at
				// p = 0.5 and 1 at p = 1, slowing near both ends.
				r = 1 - Mathf.Sin(Mathf.PI * p + Mathf.PI / 2);
				r *= 0.5f;
			}
			else
			{
				r = p;
			}

			// When p is unchanged the zero vector falls to the right branch. lastDirection starts
			// as left, so the first moving tick already counts as a reversal and starts a stopTime
			// pause.
			Vector2 rDir = new Vector2(p - lastPingMove, 0).normalized;
			if(rDir.x < 0)
			{
				if(lastDirection != Direction.left)
				{
					lastDirection = Direction.left;

					// The pause only begins next tick; this tick still moves the object.
					currentStop = this.stopTime;
					ActiveUnitWait(unitFromBToA);
				}
			}
			else
			{
				if(lastDirection != Direction.right)
				{
					lastDirection = Direction.right;

					currentStop = this.stopTime;
					ActiveUnitWait(unitFromAToB);
				}
			}

			rObject.MovePosition(transform.position + Vector3.Lerp(positionStart, positionStop, r));

			lastPingMove = p;
		}

		void CurrentActive(bool value)
		{
			if (currentUnitActive != null)
			{
				currentUnitActive.SetActive(value);
			}
		}
		
		void WaitActive(bool value)
		{
			if (unitWait != null)
			{
				unitWait.SetActive(value);
			}

		}

		/// <summary>
		/// Hides the shown unit, shows unitWait and queues nextUnitTo, which CurrentActive re-shows
		/// when movement resumes.
		/// </summary>
		void ActiveUnitWait(GameObject nextUnitTo)
		{
			CurrentActive(false);
			WaitActive(true);

			currentUnitActive = nextUnitTo;
		}
	}
}

// Stand-in for the ZenFulcrum track package: a cart runs along its forward at the speed that its current track's acceleration and brakes give.
using UnityEngine;

namespace ZenFulcrum.Track
{
	public class Track : MonoBehaviour
	{
		public Acceleration acceleration = new Acceleration();
		public Brakes brakes = new Brakes();

		public class Acceleration
		{
			public float targetSpeed;
			public float maxForce;
		}

		public class Brakes
		{
			public float maxForce;
		}
	}

	public class TrackCart : MonoBehaviour
	{
		public Track CurrentTrack;
		float speed;

		void Update()
		{
			float push = CurrentTrack.acceleration.maxForce * Time.deltaTime;
			speed += Mathf.Clamp(CurrentTrack.acceleration.targetSpeed - speed, -push, push);
			float brake = CurrentTrack.brakes.maxForce * Time.deltaTime;
			speed -= Mathf.Clamp(speed, -brake, brake);
			GetComponent<Rigidbody>().velocity = transform.forward * speed;
			transform.position += transform.forward * speed * Time.deltaTime;
		}
	}

	public class TrackSwitcher : MonoBehaviour
	{
		// The branch the switch is set to.
		public int branch;

		public void Switch(int index)
		{
			branch = index;
		}
	}
}

/*
 * Exercises the engine's physics and movement on bare GameObjects: trigger enter and exit
 * callbacks, raycasts filtered by a layer mask, and a NavMeshAgent that steps toward its
 * destination at its speed and halts there.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
	public class PhysicsAndMovement : EngineTest
	{
		/// <summary>
		/// Each trigger callback appends "enter &lt;name&gt;;" or "exit &lt;name&gt;;" to log in
		/// call order, so a single string comparison checks both the events and their sequence.
		/// </summary>
		class Sensor : MonoBehaviour
		{
			public string log = "";
			void OnTriggerEnter(Collider other) { log += "enter " + other.name + ";"; }
			void OnTriggerExit(Collider other) { log += "exit " + other.name + ";"; }
		}

		[Fact]
		public void TriggerEntersThenExitsWhenMovedApart()
		{
			var zone = new GameObject("zone");
			zone.AddComponent<BoxCollider>().isTrigger = true;
			var sensor = zone.AddComponent<Sensor>();
			var body = new GameObject("body");
			body.AddComponent<SphereCollider>();
			body.AddComponent<Rigidbody>();
			// Both objects sit at the origin, so the sphere already overlaps the trigger box on
			// this first frame.
			Engine.RunFrame(0.02f);
			Assert.Equal("enter body;", sensor.log);
			// Moving the body to x = 5 takes the sphere clear of the box, so the next frame should
			// report the exit.
			body.transform.position = new Vector3(5f, 0f, 0f);
			Engine.RunFrame(0.02f);
			Assert.Equal("enter body;exit body;", sensor.log);
		}

		[Fact]
		public void RaycastHitsABoxUnlessItsLayerIsMaskedOut()
		{
			var box = new GameObject("box");
			box.AddComponent<BoxCollider>();
			box.layer = 8;
			var ray = new Ray(new Vector3(0f, 0f, -5f), Vector3.forward);
			RaycastHit hit;
			Assert.True(Physics.Raycast(ray, out hit, 100f, 1 << 8));
			// The ray starts at z = -5 and the box's near face is at z = -0.5, giving 4.5 within 4
			// decimal places.
			Assert.Equal(4.5f, hit.distance, 4);
			Assert.Equal(new Vector3(0f, 0f, -1f), hit.normal);
			Assert.Same(box.transform, hit.transform);
			// ~(1 << 8) keeps every layer except 8, so the same ray now misses the box.
			Assert.False(Physics.Raycast(ray, out hit, 100f, ~(1 << 8)));
		}

		[Fact]
		public void NavMeshAgentWalksToItsDestinationAndStops()
		{
			var agent = new GameObject("walker").AddComponent<NavMeshAgent>();
			agent.speed = 2f;
			agent.SetDestination(new Vector3(3f, 0f, 0f));
			Engine.RunFrame(0.5f);
			// Speed 2 times a 0.5 s frame gives 1 unit of travel along x.
			Assert.Equal(new Vector3(1f, 0f, 0f), agent.transform.position);
			Assert.Equal(new Vector3(2f, 0f, 0f), agent.velocity);
			// Three more half-second frames could cover 3 units, but only 2 remain, so the agent
			// must stop exactly at x = 3 with zero velocity.
			Engine.Run(3, 0.5f);
			Assert.Equal(new Vector3(3f, 0f, 0f), agent.transform.position);
			Assert.Equal(Vector3.zero, agent.velocity);
			Assert.Equal(0f, agent.remainingDistance);
		}
	}
}

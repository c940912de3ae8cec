// Stand-in for the Unity engine: audio that says what it plays, text, colour, the camera and box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; }

		/// <summary>A blank clip of the given name and length in seconds.</summary>
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		float? playedAt;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1;
		public bool isPlaying => playedAt != null && Time.time < playedAt + clip.length;

		public void Play() {
			playedAt = Time.time;
			Debug.Log("Playing " + clip.name + " on " + gameObject.name);
		}
	}

	public class TextMesh : Component {
		public string text { get; set; }
	}

	public class Material {
		public Color color { get; set; }
	}

	public class MeshRenderer : Component {
		public Material material { get; } = new Material();
	}

	public class Camera : Behaviour {
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>Pixels of an 800 by 600 screen to 0..1.</summary>
		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / 800, position.y / 600, position.z);
		}
	}

	/// <summary>A box centred on its transform, with the size of its localScale.</summary>
	public class Collider : Component {
		public bool isTrigger { get; set; }

		internal bool Under(Vector3 point, float radius) {
			Vector3 c = transform.position, size = transform.localScale;
			return Math.Abs(point.x - c.x) <= size.x / 2 + radius && Math.Abs(point.z - c.z) <= size.z / 2 + radius;
		}

		internal float Top => transform.position.y + transform.localScale.y / 2;
		internal float Bottom => transform.position.y - transform.localScale.y / 2;
	}

	/// <summary>An upright capsule of the given height and a radius of 0.5.</summary>
	public class CharacterController : Collider {
		const float radius = 0.5f;
		float? lastBottom;
		readonly HashSet<Collider> inside = new HashSet<Collider>();

		public float height { get; set; } = 2;
		public bool isGrounded { get; private set; }

		/// <summary>
		/// Shifts the position; a bottom that went through the top of a solid box under it since the
		/// last move stands on that top. Entering a trigger box tells the scripts of both objects.
		/// </summary>
		public void Move(Vector3 motion) {
			float before = lastBottom ?? transform.position.y - height / 2;
			Vector3 p = transform.position + motion;
			var boxes = PlayerLoop.Active().SelectMany(o => o.components.OfType<Collider>()).Where(c => c != this).ToList();
			isGrounded = false;
			foreach (var box in boxes.Where(b => !b.isTrigger && b.Under(p, radius))) {
				if (before >= box.Top - 0.001f && p.y - height / 2 <= box.Top) {
					p.y = box.Top + height / 2;
					isGrounded = true;
				}
			}
			transform.position = p;
			lastBottom = p.y - height / 2;
			foreach (var box in boxes.Where(b => b.isTrigger)) {
				if (!box.Under(p, radius) || p.y - height / 2 > box.Top || p.y + height / 2 < box.Bottom) {
					inside.Remove(box);
				} else if (inside.Add(box)) {
					Tell(gameObject, box);
					Tell(box.gameObject, this);
				}
			}
		}

		static void Tell(GameObject target, Collider other) {
			foreach (var script in target.components.OfType<MonoBehaviour>().ToList()) {
				script.Call("OnTriggerEnter", other);
			}
		}
	}
}

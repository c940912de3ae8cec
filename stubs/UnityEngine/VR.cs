// Stand-in for the Unity engine: the headset, present or not, and its head tracking.
namespace UnityEngine.VR {
	public static class VRDevice {
		public static bool isPresent => PlayerLoop.vr;
	}

	public enum VRNode { Head }

	public static class InputTracking {
		/// <summary>The head position less the origin set by the last Recenter.</summary>
		public static Vector3 GetLocalPosition(VRNode node) => PlayerLoop.head - PlayerLoop.headOrigin;

		public static void Recenter() {
			PlayerLoop.headOrigin = PlayerLoop.head;
		}
	}
}

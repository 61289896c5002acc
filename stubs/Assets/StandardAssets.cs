// Stands in for Unity's Standard Assets: the 2D camera follow script, and the cross-platform
// input namespace that the scripts import and use nothing of.
using UnityEngine;

namespace UnityStandardAssets._2D {
    public class Camera2DFollow : MonoBehaviour {
        public Transform target;

        /// <summary>Keeps the camera over the target, at its own depth.</summary>
        void Update() {
            if (target) transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput {
    public static class CrossPlatformInputManager { }
}

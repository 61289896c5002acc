// Stands in for the bought CnControls asset: the on-screen joystick's axes, which the host sets.
using System.Collections.Generic;

namespace CnControls {
    public static class CnInputManager {
        /// <summary>The value the joystick holds on each axis ("Horizontal", "Vertical"); a missing axis is untouched.</summary>
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }
}

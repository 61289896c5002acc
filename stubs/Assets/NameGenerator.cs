// Stands in for the bought Lexic name generator asset: random names made of the scene's syllables.
using UnityEngine;

namespace Lexic {
    public class NameGenerator : MonoBehaviour {
        public string[] syllables;

        /// <summary>Two or three syllables, the first letter upper case.</summary>
        public string GetNextRandomName() {
            string name = "";
            for (int i = Random.Range(2, 4); i > 0; i--) {
                name += syllables[Random.Range(0, syllables.Length)];
            }
            return char.ToUpper(name[0]) + name.Substring(1);
        }
    }
}

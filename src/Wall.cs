/*
 * Destroys objects tagged "eat" whose Eat component is a projectile on entering this trigger.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.tag == "eat" && other.GetComponent<Eat>().isProjectile) {
            Destroy(other.gameObject);
        }
    }
}

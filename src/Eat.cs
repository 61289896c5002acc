using UnityEngine;

/// <summary>
/// Something to eat; as a projectile it flies along its direction until something stops it.
/// </summary>
public class Eat : MonoBehaviour {

    public bool isProjectile;
    public Vector2 direction;
    public float speed;

    void Update() {
        if (isProjectile) {
            transform.Translate(direction * speed * Time.deltaTime);
        }
    }
}

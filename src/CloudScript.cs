/*
 * Moves any object tagged Cloud that hits this collider back to the spawner's x, keeping its y and
 * setting a fixed z.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour
{ 

    public Transform cloudSpawnerPosition;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Cloud")
        {
            // Only x is taken from cloudSpawnerPosition; y stays the cloud's own.
            collision.gameObject.transform.position = new Vector3(cloudSpawnerPosition.position.x, collision.gameObject.transform.position.y, 1.650391f);
        }
    }
}

/*
 * Instantiates its prefab at its own pose under the GridManager's transform, tagging itself
 * spawner at start. Each spawn disables its collider, which Update re-enables after 0.5 seconds
 * before parking the timer at float.MaxValue.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject prefab;

    float colliderOffTimer = float.MaxValue;
    const float TIMER_LENGTH = 0.5f;
    
    void Start()
    {
        gameObject.tag = "spawner";
    }


    void Update()
    {
        if((colliderOffTimer -= Time.deltaTime) < 0)
                    {
                        gameObject.GetComponent<Collider>().enabled = true;
                        colliderOffTimer = float.MaxValue;
                    }
    }

    public GameObject spawnObject()
    {
        gameObject.GetComponent<Collider>().enabled = false;
        colliderOffTimer = TIMER_LENGTH;

        return Instantiate(prefab, gameObject.transform.position, gameObject.transform.rotation, FindObjectOfType<GridManager>().transform);
    }
}

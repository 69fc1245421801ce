/*
 * Destroys its own GameObject as soon as its world x falls below threshold.
 */
using UnityEngine;

public class SpawnCleaner : MonoBehaviour
{
    public float threshold;

    public void Update()
    {
        if (this.transform.position.x < this.threshold)
            Destroy(this.transform.gameObject);
    }
}

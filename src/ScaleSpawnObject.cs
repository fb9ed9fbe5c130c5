/*
 * Grows the ScaleMesh child from zero to initalScale over the first second after spawn; Grow then
 * adds further scale on each call.
 */
using UnityEngine;

public class ScaleSpawnObject : MonoBehaviour
{
    float timeSinceSpawn = 0f;
    Transform meshScaleNode;
    private float timeForInitialScale = 1f;
    public float initalScale = 0.1f;

    void Start()
    {
        meshScaleNode = transform.FindChild( "ScaleMesh" );
        meshScaleNode.localScale = Vector3.zero;
    }

    void Update()
    {
        timeSinceSpawn += Time.deltaTime;
        if ( timeSinceSpawn <= timeForInitialScale )
        {

            Vector3 scale = Vector3.Lerp( Vector3.zero, Vector3.one * initalScale, timeSinceSpawn / timeForInitialScale );
            meshScaleNode.localScale = scale;
        }
    }

    public void Grow()
    {
        // Adds 0.2 per second when called every frame and caps each axis at 1; for example, a
        // scale of 0.1 reaches 1 after 4.5 s.
        Vector3 scale = meshScaleNode.localScale + Vector3.one * 0.2f * Time.deltaTime;
        scale = Vector3.Min( scale, Vector3.one );
        meshScaleNode.localScale = scale;
    }
}

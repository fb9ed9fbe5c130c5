/*
 * Moves the object forward along its local z axis at 0.8 units per second for two seconds of real
 * time, then destroys it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float startTime;
    
    void Start()
    {
        startTime = Time.realtimeSinceStartup;
    }
    void Update()
    {
        if ( Time.realtimeSinceStartup - startTime < 2.0f )
        {
            transform.Translate( new Vector3( 0f, 0f, 1f ) * 0.8f * Time.deltaTime );
        }
        else
        {
            Destroy( gameObject );
        }
    }
}

using UnityEngine;


/// <summary>
/// demonstrates simple tweening
/// </summary>
public class SimpleTween : BaseDemoGUI
{
    public Transform cube;


    // Use this for initialization
    void Start()
    {
        // -1 iterations loops forever; PingPong moves and recolours back and forth.
        _tween = Go.to( cube, 4f, new TweenConfig().position( new Vector3( 9, 4, 0 ) ).materialColor( Color.green ).setIterations( -1, LoopType.PingPong ) );
    }
}

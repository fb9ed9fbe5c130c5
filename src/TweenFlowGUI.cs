using UnityEngine;


/// <summary>
/// demonstrates how to use TweenFlow to organize your tweens in a timeline like fashion
/// </summary>
public class TweenFlowGUI : BaseDemoGUI
{
    public Transform[] cubes;


    // Use this for initialization
    void Start()
    {
        var config = new TweenConfig().setEaseType( EaseType.QuadIn ).materialColor( Color.magenta ).eulerAngles( new Vector3( 0, 360f, 0 ) ).position( new Vector3( 2f, 8f, 0 ), true ).setIterations( 2, LoopType.PingPong );

        // The whole timeline repeats twice.
        var flow = new TweenFlow().setIterations( 2 );

        flow.setOnCompleteHandler( c =>
                                  {
            Debug.Log( "flow complete" );
        } );

        var pos = 0f;
        foreach( var cube in cubes )
        {
            var cubeTween = new Tween( cube, 0.5f, config );

            // Unlike a chain, insert places each tween at an absolute start time.
            flow.insert( pos, cubeTween );
            // Each cube starts 0.25 s after the previous, so 0.5 s tweens overlap by half; the
            // third starts at 0.5 s.
            pos += 0.25f;
        }

        _tween = flow;
    }
}

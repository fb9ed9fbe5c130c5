/*
 * Builds a chain that plays one shared tween config on each cube in turn and stores it as the
 * demo's tween.
 */
using UnityEngine;


/// <summary>
/// demonstrates how to chain tweens in a list
/// </summary>
public class TweenChainGUI : BaseDemoGUI
{
    public Transform[] cubes;


    // Use this for initialization
    void Start()
    {
        var config = new TweenConfig().setEaseType( EaseType.QuadIn ).materialColor( Color.magenta ).eulerAngles( new Vector3( 0, 360f, 0 ) ).position( new Vector3( 2f, 8f, 0 ), true ).setIterations( 2, LoopType.PingPong );

        // The whole chain repeats twice, and within it each cube's 0.5 s tween runs its own two
        // ping-pong iterations.
        var chain = new TweenChain().setIterations( 2 );

        chain.setOnCompleteHandler( c =>
                                   {
            Debug.Log( "chain complete" );
        } );

        foreach( var cube in cubes )
        {
            var cubeTween = new Tween( cube, 0.5f, config );

            chain.append( cubeTween );
        }

        _tween = chain;
    }
}

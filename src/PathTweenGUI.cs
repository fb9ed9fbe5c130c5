using UnityEngine;


/// <summary>
/// demonstrates spline tweening
/// </summary>
public class PathTweenGUI : BaseDemoGUI
{
    public Transform cube;
    public Transform optionalLookTarget;


    // Use this for initialization
    void Start()
    {
        var spline = new GoSpline( "demoRoute", false );

        // Loops forever (-1) ping-ponging along the spline while facing optionalLookTarget.
        _tween = Go.to( cube, 4f, new TweenConfig().positionPath( spline, true, LookAtType.TargetTransform, optionalLookTarget ).setIterations( -1, LoopType.PingPong ) );
    }
}

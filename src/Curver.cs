/*
 * Evaluates a Bezier curve whose control points are the input array, using repeated linear
 * interpolation (de Casteljau), and samples it at evenly spaced parameter values from 0 to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Curver : MonoBehaviour
{
    // Make array into Smooth Curve.
    public static Vector3[] MakeSmoothCurve( Vector3[] arrayToCurve, float smoothness )
    {
        List<Vector3> arr;
        int pointsLength = 0;
        int curvedLength = 0;
        
        if ( smoothness < 1.0f ) smoothness = 1.0f;
        
        pointsLength = arrayToCurve.Length;
        
        // Example: 4 points with smoothness 2.6 rounds to 3, giving 11, so the loop takes 12
        // samples at t = 0, 1/11, …, 1; an empty input gives -1, which List rejects as a capacity.
        curvedLength = ( pointsLength * Mathf.RoundToInt( smoothness ) ) - 1;
        List<Vector3> curvedPoints = new List<Vector3>( curvedLength );
        
        float time = 0f;
        
        for ( int i = 0; i < curvedLength+1; i++ )
        {
            time = Mathf.InverseLerp( 0, curvedLength, i );
            
            arr = new List<Vector3>( arrayToCurve );

            // Each pass blends neighbours and leaves one point fewer, so arr[0] ends as the curve
            // point at time.
            for ( int j = pointsLength - 1; j > 0; j-- )
            {
                for ( int k = 0; k < j; k++ )
                {
                    arr[k] = (1 - time) * arr[k] + time * arr[k + 1];
                }
            }
      
            curvedPoints.Add( arr[0] );
        }
        
        return ( curvedPoints.ToArray() );
    }
}

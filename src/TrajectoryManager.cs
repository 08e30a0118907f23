using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flight paths under gravity (Physics.gravity) with no drag: p(t) = start + v t + g t^2 / 2. A
/// trajectory is a list of points evenly spaced in time, about 1/30 s apart, from the start to the
/// end of the flight; the ground is the field's level, y = 0.
/// </summary>
public static class TrajectoryManager
{
    private const float SampleTime = 1.0f / 30.0f;
    private const float GroundLevel = 0.0f;

    /// <summary>
    /// The arc that leaves start and reaches end after the given time; duration is that time.
    /// </summary>
    public static void CalculateGravityTrajectoryForTime( List<Vector3> positions, out float duration, Vector3 start, Vector3 end, float time )
    {
        Vector3 gravity = Physics.gravity;
        Vector3 velocity = ( end - start ) / time - gravity * ( 0.5f * time );
        duration = time;

        positions.Clear();
        int segments = Mathf.Max( 1, Mathf.CeilToInt( time / SampleTime ) );
        for ( int i = 0; i < segments; ++i )
        {
            float t = time * i / segments;
            positions.Add( start + velocity * t + gravity * ( 0.5f * t * t ) );
        }
        positions.Add( end );
    }

    /// <summary>
    /// The arc that leaves start with the velocity, up to where it comes down to the ground. A ball
    /// on the ground that is not thrown up rolls for one sample's time; no point goes below the
    /// ground.
    /// </summary>
    public static void CalculateGravityTrajectoryForVelocity( List<Vector3> positions, out float duration, Vector3 start, Vector3 velocity )
    {
        Vector3 gravity = Physics.gravity;
        duration = Mathf.Max( TimeToFallTo( start.y, velocity.y, GroundLevel ), SampleTime );

        positions.Clear();
        int segments = Mathf.Max( 1, Mathf.CeilToInt( duration / SampleTime ) );
        for ( int i = 0; i <= segments; ++i )
        {
            float t = duration * i / segments;
            Vector3 position = start + velocity * t + gravity * ( 0.5f * t * t );
            position.y = Mathf.Max( position.y, GroundLevel );
            positions.Add( position );
        }
    }

    /// <summary>
    /// Where a ball at the position, moving with the velocity, comes down to the ground level.
    /// </summary>
    public static Vector3 CalculateLandingPoint( Vector3 position, Vector3 velocity, float groundLevel )
    {
        float t = TimeToFallTo( position.y, velocity.y, groundLevel );
        Vector3 landing = position + velocity * t + Physics.gravity * ( 0.5f * t * t );
        landing.y = groundLevel;
        return landing;
    }

    /// <summary>
    /// The later time at which height y, rising at speed vy under gravity, is at the level; 0 when
    /// it never gets there.
    /// </summary>
    private static float TimeToFallTo( float y, float vy, float level )
    {
        // (g/2) t^2 + vy t + (y - level) = 0, with g < 0: the larger root is the way down.
        float a = 0.5f * Physics.gravity.y;
        float discriminant = vy * vy - 4.0f * a * ( y - level );
        if ( discriminant < 0.0f )
        {
            return 0.0f;
        }
        return Mathf.Max( 0.0f, ( -vy - Mathf.Sqrt( discriminant ) ) / ( 2.0f * a ) );
    }
}

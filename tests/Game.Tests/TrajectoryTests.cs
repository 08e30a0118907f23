/*
 * Checks TrajectoryManager's ball paths against plain projectile sums: a path from a start
 * velocity, a path that must reach a target at a given time, and a landing point from a path point
 * and velocity. Each call fills a list of positions and returns the flight time through an out
 * parameter. Near compares points to within 0.001 units.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrajectoryTests
{
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " but was " + actual);
    }

    [Fact]
    public void ThrownBallFliesTheGravityArcAndLandsWhereTheLandingPointMathsSays()
    {
        List<Vector3> positions = new List<Vector3>();
        float duration;

        // Rising at 9.81 m/s it is up 1 s and down 1 s, 4.905 m high at the top.
        TrajectoryManager.CalculateGravityTrajectoryForVelocity(positions, out duration, Vector3.zero, new Vector3(3, 9.81f, 4));

        // 61 points over 2 s gives 30 steps a second, so positions[30] is the top at t = 1 s.
        // positions[60] lands at (6, 0, 8): x moves 3 × 2 and z moves 4 × 2.
        Assert.Equal(2f, duration, 4);
        Assert.Equal(61, positions.Count);
        Near(new Vector3(3, 4.905f, 4), positions[30]);
        Near(new Vector3(6, 0, 8), positions[60]);
        // From the top, with velocity (3, 0, 4), falling 4.905 takes 1 s and gives the same
        // landing point. Landing at height 3.67875 means falling 1.22625, which takes 0.5 s, so x
        // is 4.5 and z is 6.
        Near(new Vector3(6, 0, 8), TrajectoryManager.CalculateLandingPoint(positions[30], new Vector3(3, 0, 4), 0f));
        Near(new Vector3(4.5f, 3.67875f, 6), TrajectoryManager.CalculateLandingPoint(positions[30], new Vector3(3, 0, 4), 3.67875f));
    }

    [Fact]
    public void PassArcReachesItsTargetAtTheGivenTimeUnderConstantGravity()
    {
        List<Vector3> positions = new List<Vector3>();
        float duration;

        TrajectoryManager.CalculateGravityTrajectoryForTime(positions, out duration, new Vector3(0, 2, 0), new Vector3(20, 1, 5), 1.5f);

        // The first and last points must match exactly, not just nearly. Every interior second
        // difference must equal gravity times the step squared, which is what constant
        // acceleration gives.
        Assert.Equal(1.5f, duration);
        Assert.Equal(new Vector3(0, 2, 0), positions[0]);
        Assert.Equal(new Vector3(20, 1, 5), positions[positions.Count - 1]);
        float step = duration / (positions.Count - 1);
        for (int i = 1; i < positions.Count - 1; i++)
            Near(Physics.gravity * step * step, positions[i + 1] - 2f * positions[i] + positions[i - 1]);
    }

    [Fact]
    public void BallOnTheGroundThatIsNotThrownUpRollsOneStepWithoutSinking()
    {
        List<Vector3> positions = new List<Vector3>();
        float duration;

        // From ground height with no upward speed, the path has just two points 1/30 s apart.
        // Moving at 3 for 1/30 s takes x from 1 to 1.1, while y stays 0.
        TrajectoryManager.CalculateGravityTrajectoryForVelocity(positions, out duration, new Vector3(1, 0, 0), new Vector3(3, 0, 0));

        Assert.Equal(1f / 30f, duration, 5);
        Assert.Equal(2, positions.Count);
        Near(new Vector3(1.1f, 0, 0), positions[1]);
    }
}

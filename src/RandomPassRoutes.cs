using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes for the receivers who are not the play's target, so that everyone runs a pattern. A
/// route is a list of steps from the receiver's spot: x toward the nearer sideline, z downfield.
/// Example: the out route from a receiver at x 14 (left of the ball) goes to x 14, then to x 8.
/// </summary>
public class RandomPassRoutes
{
    const float fFieldWidth = 53.333332f;
    const float fSidelineMargin = 1.0f;
    const float fDeepestZ = 108.0f;

    readonly List<Vector2[]> routes = new List<Vector2[]>();

    public RandomPassRoutes()
    {
        routes.Add(new Vector2[] { new Vector2(0f, 18f) });                            // go
        routes.Add(new Vector2[] { new Vector2(0f, 6f), new Vector2(0f, 5f) });          // hitch
        routes.Add(new Vector2[] { new Vector2(0f, 8f), new Vector2(6f, 8f) });          // out
        routes.Add(new Vector2[] { new Vector2(0f, 10f), new Vector2(-8f, 10f) });       // dig
        routes.Add(new Vector2[] { new Vector2(0f, 10f), new Vector2(-6f, 20f) });       // post
        routes.Add(new Vector2[] { new Vector2(0f, 10f), new Vector2(6f, 18f) });        // corner
        routes.Add(new Vector2[] { new Vector2(0f, 2f), new Vector2(-6f, 8f) });         // slant
        routes.Add(new Vector2[] { new Vector2(3f, 1f), new Vector2(9f, 2f) });          // flat
        routes.Add(new Vector2[] { new Vector2(0f, 12f), new Vector2(-1f, 10f) });       // curl
    }

    /// <summary>
    /// The field spots of a route picked at random for a receiver starting at v3Start. bOutsideIsLeft
    /// says which way is toward the sideline for him. Spots stay on the field and short of the back
    /// of the end zone.
    /// </summary>
    public List<Vector3> GetRandomRoute(Vector3 v3Start, bool bOutsideIsLeft)
    {
        Vector2[] route = routes[Random.Range(0, routes.Count)];
        float fOutward = bOutsideIsLeft ? -1.0f : 1.0f;

        List<Vector3> spots = new List<Vector3>();
        for (int i = 0; i < route.Length; i++)
        {
            Vector3 spot = new Vector3(v3Start.x + route[i].x * fOutward, 0.0f, v3Start.z + route[i].y);
            spot.x = Mathf.Clamp(spot.x, fSidelineMargin, fFieldWidth - fSidelineMargin);
            spot.z = Mathf.Min(spot.z, fDeepestZ);
            spots.Add(spot);
        }
        return spots;
    }
}

/*
 * Holds inspector-set references to a player model's animator, attach points and uniform meshes,
 * plus a runtime ball point and owning Player.
 */
using System;
using UnityEngine;

public class PlayerModelInfo : MonoBehaviour
{
    public Animator Animator;
    public Transform HatAttachPoint;
    public Transform MirrorTransform;
    public Transform LeftWrist;
    public Transform RightWrist;
    public SkinnedMeshRenderer[] MeshesForUniform;

    [NonSerialized]
    public Transform BallCarryingPoint;

    public Player Parent;
}

/*
 * Empty marker component that forces a MouseOverButton onto the same GameObject.
 */
using UnityEngine;

[RequireComponent (typeof (MouseOverButton))]
public class FacebookFriendLoadMore : MonoBehaviour
{
    
}

/*
 * Declares a component that has no fields or behaviour.
 */
using UnityEngine;


public class EventBroadcaster : MonoBehaviour
{
}

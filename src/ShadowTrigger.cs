/*
 * An empty MonoBehaviour, which gives the object it is added to no behaviour of its own.
 */
using UnityEngine;

public class ShadowTrigger : MonoBehaviour
{
}

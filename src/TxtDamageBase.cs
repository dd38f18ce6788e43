/*
 * A MonoBehaviour with no members; attached to an object, it adds nothing.
 */
using UnityEngine;

public class TxtDamageBase : MonoBehaviour
{
}

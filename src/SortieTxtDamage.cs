/*
 * Derives from TxtDamageBase and adds no members of its own.
 */
using UnityEngine;

public class SortieTxtDamage : TxtDamageBase
{
}

using UnityEngine;

/// <summary>
/// Holds the card art a screen loads, shared by its panels.
/// </summary>
public class CardResourceManager : MonoBehaviour
{
}

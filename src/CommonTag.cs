using UnityEngine;

/// <summary>
/// A number set on an object to pick its variant.
/// </summary>
public class CommonTag : MonoBehaviour
{
	public int tagNum;
}

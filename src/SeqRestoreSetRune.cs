using UnityEngine;
public class SeqRestoreSetRune : MonoBehaviour
{
}

using UnityEngine;
public class PanelTransAccount : MonoBehaviour
{
}

using UnityEngine;
public class PanelCommonDialog : MonoBehaviour
{
}

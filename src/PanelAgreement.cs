using UnityEngine;
public class PanelAgreement : MonoBehaviour
{
}

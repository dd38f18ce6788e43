using UnityEngine;
public class SettingFiles : MonoBehaviour
{
}

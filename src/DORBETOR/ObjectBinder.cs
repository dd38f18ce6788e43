using UnityEngine;

namespace DORBETOR
{
    /// <summary>
    /// Finds the objects bound to a prefab by their names among its children.
    /// </summary>
    public class ObjectBinder : MonoBehaviour
    {
        public GameObject FindGameObject(string name)
        {
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
            {
                if (t.name == name) return t.gameObject;
            }
            return null;
        }

        public T FindObject<T>(string name) where T : Component
        {
            GameObject obj = FindGameObject(name);
            return obj != null ? obj.GetComponent<T>() : null;
        }
    }
}

/*
 * Extension helpers on ObjectBinder that look up a child by name and, when one is found, set its
 * active state or its label text; an unknown name does nothing.
 */
using UnityEngine;

namespace DORBETOR
{
    public static class ObjectBinderExtensions
    {
        public static void ActivateGameObject(this ObjectBinder self, string name, bool value = true)
        {
            GameObject obj = self.FindGameObject(name);
            
            if (obj != null) obj.SetActive(value);
        }

        public static void SetUIText(this ObjectBinder self, string name, string text)
        {
            UILabel label = self.FindObject<UILabel>(name);
            
            if (label != null) label.text = text;
        }
    }
}

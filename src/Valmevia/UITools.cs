/*
 * Static UI helpers. One resizes a parent's children to a count by cloning the first child or
 * destroying extras. One walks up the hierarchy for a component, and two swap an Image's material
 * to a grey copy and back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valmevia
{
    class UITools : MonoBehaviour {
        /// <summary>
        /// 复制子物体
        /// </summary>
        public static void CopyFixNumChild(Transform parent, int targetCount) {
            // A target of 0 returns without removing anything, and GetChild(0) below throws if the
            // parent has no children. A negative target reaches the removal loop and destroys
            // every child.
            if (parent == null || targetCount == 0) return;
            // 获取模板
            Transform template = parent.GetChild(0);
            // 创建/删除Item
            var curChild = targetCount - parent.childCount;
            if (curChild > 0) {
                for (int i = 0; i < curChild; i++) {
                    // Clones take the template's world position and rotation, and SetParent keeps
                    // that world pose. The local scale is then copied. With 2 children and a
                    // target of 5, three clones are made.
                    Transform newItem = Instantiate(template, template.position, template.rotation);
                    newItem.SetParent(parent);
                    newItem.localScale = template.localScale;
                }
            } else {
                // Removal runs from the last index down so the remaining indices stay valid. Going
                // from 5 to 2 removes indices 4, 3 and 2.
                for (int i = parent.childCount - 1; i >= targetCount; i--) {
                    Transform item = parent.GetChild(i);
                    DestroyImmediate(item.gameObject);
                }
            }
        }

        /// <summary>
        /// Search up the transform hierarchy for the first component of type T
        /// 从节点向父节点查找脚本.如果本节点存在该脚本,直接返回.如果不存在,便循环向父级查询,直到最上级为止
        /// </summary>
        public static T FindInParents<T>(GameObject go) where T : Component {
            if (go == null) return default(T);

            // The object itself is checked first. Then each parent is checked in turn up to the
            // root, and the first match is returned, or null if none.
            var comp = go.GetComponent<T>();
            if (comp != null)
                return comp;

            Transform t = go.transform.parent;
            while (t != null && comp == null)
            {
                comp = t.gameObject.GetComponent<T>();
                t = t.parent;
            }

            return comp;
        }

        public static void SetImageGrey(UnityEngine.UI.Image image)
        {
            // Every call makes its own copy of the loaded "Grey" material, so greyed images don't
            // share one instance.
            Material material = Instantiate(Singleton<ResourcesManager>.Instance.GetResource<Material>("Grey", "Material/"));
            if (image != null && material != null)
            {
                image.material = material;
            }
        }

        public static void RemoveImageGrey(UnityEngine.UI.Image image)
        {
            if (image != null && image.material != null)
            {
                // A null material returns the Image to its default UI material.
                image.material = null;
            }
        }
    }
}

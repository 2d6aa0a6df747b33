// Stand-in for Unity's UnityEngine.Transform: a hierarchy with world and local positions and a
// facing direction; no rotation maths beyond what forward needs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 forwardDirection = new Vector3(0, 0, 1);

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // World position here is the parent's position plus localPosition, with none of the
            // parent rotation or scale that Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive)
            {
                Engine.Activate(gameObject);
            }
            else if (wasActive && !isActive)
            {
                Engine.Deactivate(gameObject);
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string childName)
        {
            foreach (Transform child in children)
            {
                // Only direct children are matched by name, whereas Unity's Transform.Find also
                // takes a path such as "a/b" to reach deeper children.
                if (child.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 forward
        {
            get { return forwardDirection; }
            set { forwardDirection = value.normalized; }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 0)
            {
                forward = direction;
            }
        }
    }
}

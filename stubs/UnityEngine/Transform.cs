// Stand-in for the Unity engine's Transform and RectTransform: a parent/child hierarchy with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root => parentTransform ? parentTransform.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale;

        public Vector3 position
        {
            get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
            set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.ActivityChanged(gameObject, before);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        /// <summary>
        /// relativeTo is ignored, so Space.World rotates about local axes just as Space.Self does,
        /// unlike Unity, which rotates about world axes.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    /// <summary>
    /// RectTransform adds none of the anchor, pivot or size members that Unity's RectTransform has.
    /// </summary>
    public class RectTransform : Transform { }
}

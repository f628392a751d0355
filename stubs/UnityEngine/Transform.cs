// Stand-in for the Unity engine: Transform, the world position and rotation of a GameObject, carrying its children along.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>
    /// This stub keeps only world position and rotation, with no local values or scale, so children
    /// follow a moved parent without any scaling. In Unity, a parent's scale also changes its
    /// children's world positions.
    /// </summary>
    public class Transform : Component
    {
        Vector3 worldPosition;
        Quaternion worldRotation = Quaternion.identity;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => worldPosition;
            set => Place(value, worldRotation);
        }

        public Quaternion rotation
        {
            get => worldRotation;
            set => Place(worldPosition, value);
        }

        public Vector3 forward => worldRotation * new Vector3(0, 0, 1);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : worldRotation * translation;

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) =>
            rotation = relativeTo == Space.World
                ? Quaternion.AngleAxis(angle, axis) * worldRotation
                : worldRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            Place(point + turn * (worldPosition - point), turn * worldRotation);
        }

        // Moves this transform and keeps each child where it stands relative to it.
        void Place(Vector3 newPosition, Quaternion newRotation)
        {
            Quaternion undo = worldRotation.Inverse();
            foreach (Transform child in children)
                child.Place(newPosition + newRotation * (undo * (child.worldPosition - worldPosition)),
                            newRotation * undo * child.worldRotation);
            worldPosition = newPosition;
            worldRotation = newRotation;
        }
    }
}

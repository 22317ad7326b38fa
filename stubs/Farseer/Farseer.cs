// Stand-in for the Farseer 2D physics port: bodies, fixtures and contacts that FsRespawner names; no simulation runs.
using UnityEngine;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework
{
    public struct FVector2
    {
        public float X, Y;

        public FVector2(float x, float y) { X = x; Y = y; }
    }
}

namespace FarseerPhysics.Common
{
    public struct FixedArray2<T>
    {
        public T Item1, Item2;
    }
}

namespace FarseerPhysics.Dynamics
{
    public delegate bool OnCollisionEventHandler(FSFixture fixtureA, FSFixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact);

    public class FSBody
    {
        public event OnCollisionEventHandler OnCollision;
        public FVector2 Position;
        public float Rotation;

        public void SetTransform(FVector2 position, float rotation) { Position = position; Rotation = rotation; }
        /// <summary>
        /// Does nothing in this stub, whereas Farseer's ResetDynamics zeroes the body's velocities
        /// and forces.
        /// </summary>
        public void ResetDynamics() { }
    }

    public class FSFixture
    {
        public FSBody Body;
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        public void GetWorldManifold(out FVector2 normal, out FixedArray2<FVector2> points)
        {
            // The normal and points are always zero in this stub, whereas Farseer computes them
            // from the contact's manifold.
            normal = new FVector2();
            points = new FixedArray2<FVector2>();
        }
    }
}

public class FSBodyComponent : MonoBehaviour
{
    FSBody body;

    public FSBody PhysicsBody { get { if (body == null) body = new FSBody(); return body; } }
}

public static class FSHelper
{
    public static FVector2 Vector3ToFVector2(Vector3 v) { return new FVector2(v.x, v.y); }
}

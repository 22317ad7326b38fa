/*
 * Teleports whatever body touches this object's physics body back to RespawnPosition. Start must
 * run first to hook OnCollision.
 */
using UnityEngine;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

public class FsRespawner : MonoBehaviour
{
    public Transform RespawnPosition;

    private FSBody _body;

    // Use this for initialization
    void Start()
    {
        _body = this.GetComponent<FSBodyComponent>().PhysicsBody;
        _body.OnCollision += OnCollisionEvent;
    }

    private bool OnCollisionEvent(FSFixture fixtureA, FSFixture fixtureB, Contact contact)
    {
        FSBody bodyB = fixtureB.Body;

        FVector2 normal;
        FixedArray2<FVector2> points;

        contact.GetWorldManifold(out normal, out points);

        // Moves the other body to the respawn point with zero rotation; ResetDynamics then clears
        // its motion so it does not keep its old velocity.
        bodyB.SetTransform(FSHelper.Vector3ToFVector2(RespawnPosition.position), 0);
        bodyB.ResetDynamics();
        return true;
    }
}

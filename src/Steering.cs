/*
 * Computes steering vectors for a NavMeshAgent-driven character: pursuit of an offset point,
 * separation, alignment, cohesion, seek, flee, evade and two ways of avoiding nearby agents. Init
 * must run first, because it fills the transform, Agent and localCoordinates fields that nearly
 * every other method reads. ObstacleAvoidance turns the child localCoordinates object toward the
 * current velocity and works in that heading-aligned frame before converting back to world space.
 * Each method returns a vector and leaves the agent itself untouched, so the caller decides how to
 * weight and apply the results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class Steering : MonoBehaviour {
    /// <summary>
    /// Hides the inherited Component.transform; it is null until Init assigns the game object's own
    /// transform.
    /// </summary>
    public Transform transform;
    public NavMeshAgent Agent;

    /// <summary>
    /// Detection box length, recomputed at the start of each ObstacleAvoidance call from the
    /// agent's speed.
    /// </summary>
    private float m_dDBoxLength;
    private NavMeshAgent m_Target;
    /// <summary>
    /// With maxSpeed, this scales the box: length = 15 * (1 + speed / 4), so speed 2 gives 22.5.
    /// </summary>
    private float m_MinDetectionBoxLength = 15f;
    private float maxSpeed = 4f;

    /// <summary>
    /// Child object created in Init; ObstacleAvoidance rotates it so its right axis follows the
    /// agent's velocity.
    /// </summary>
    public Transform localCoordinates;

    /// <summary>
    /// Needs an NVAgentBehaviour on the same object, whose Leader is stored as m_Target. The helper
    /// object is parented to this transform at the same position, so it moves with the agent.
    /// </summary>
    public void Init(NavMeshAgent Agent) {
        transform = gameObject.transform;
        this.Agent = Agent;
        m_Target = transform.GetComponent<NVAgentBehaviour>().Leader;
        localCoordinates = (new GameObject()).transform;
        localCoordinates.name = name + "localCordinates";
        localCoordinates.position = transform.position;
        localCoordinates.parent = transform;        
    }
    public Transform ClosestEnemy() {
        // The first active enemy seeds the search, so the list must hold at least one enemy.
        // Squared distances are compared, which gives the same ordering without square roots.
        Transform target=GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies[0].transform;
        
        foreach (NVCharacterBehaviour enemy in GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies) {
            if ((enemy.transform.position - transform.position).sqrMagnitude < (target.transform.position - transform.position).sqrMagnitude) {
                target = enemy.transform;
            }
        }
        return target;
    }
    public float SqrDistanceFromClosestEnemy() {
        Transform target = ClosestEnemy();
        return (transform.position - target.position).sqrMagnitude;
    }
    /// <summary>
    /// Looks ahead by distance divided by the sum of both speeds; Vector3.Lerp clamps that to
    /// [0,1]. For example, a distance of 3 with speeds 2 and 4 gives 0.5, the midpoint between this
    /// agent and the offset point plus the leader's velocity.
    /// </summary>
    public Vector3 OffsetPursuit(Vector3 offset, NavMeshAgent leader, float DistMin) {
            Vector3 worldpos = leader.transform.TransformPoint(offset);
            Vector3 toOffset = worldpos - transform.position;

            float lookAheadTime = toOffset.magnitude / (Agent.speed + leader.speed);

            return Vector3.Lerp(transform.position, worldpos + leader.velocity, lookAheadTime);
    }
    /// <summary>
    /// Adds a unit step toward center to the vector toward a point OffsetMin away from the enemy on
    /// this agent's side, then applies the same clamped look-ahead Lerp as OffsetPursuit.
    /// </summary>
    public Vector3 OffsetPursuitPlayer(NavMeshAgent enemy,float OffsetMin, float DistMin, Vector3 center) {
        Vector3 vector=transform.position - enemy.transform.position;
        Vector3 worldpos = enemy.transform.position + vector.normalized*OffsetMin;
        Vector3 centerTarget = transform.position + (center - transform.position).normalized;
        Vector3 toCenter = centerTarget - transform.position;
        Vector3 toTarget = worldpos - transform.position;
        Vector3 offsetPursuit = toCenter + toTarget;
        Vector3 finalWorldPos = transform.position + offsetPursuit;
        Vector3 toOffset = finalWorldPos - transform.position;

        float lookAheadTime = toOffset.magnitude / (Agent.speed + enemy.speed);

        return Vector3.Lerp(transform.position, finalWorldPos + enemy.velocity, lookAheadTime);
    }
    /// <summary>
    /// Each other agent pushes away with strength 1/d², so a neighbour 2 units away adds a vector
    /// of length 0.25. The agent's own entry is skipped by instance ID.
    /// </summary>
    public Vector3 Separation(List<NavMeshAgent> neighbors) {

        Vector3 steeringForce=Vector3.zero;

        foreach (NavMeshAgent agent in neighbors) {
            if (agent.gameObject.GetInstanceID() != gameObject.GetInstanceID()) {
                Vector3 toAgent = transform.position - agent.transform.position;
                steeringForce += toAgent.normalized / toAgent.sqrMagnitude;
            }
        }

        return steeringForce;

    }
    public Vector3 Separation(List<NVCharacterBehaviour> neighbors) {

        Vector3 steeringForce = Vector3.zero;

        // The foreach casts each NVCharacterBehaviour element to NVAgentBehaviour; the sum works
        // as in the NavMeshAgent overload.
        foreach (NVAgentBehaviour agent in neighbors) {
            if (agent.gameObject.GetInstanceID() != gameObject.GetInstanceID()) {
                Vector3 toAgent = transform.position - agent.transform.position;
                steeringForce += toAgent.normalized / toAgent.sqrMagnitude;
            }
        }

        return steeringForce;

    }
    public Vector3 Separation(NavMeshAgent neighbor) {
        Vector3 steeringForce = Vector3.zero;

        if (neighbor.gameObject.GetInstanceID() != gameObject.GetInstanceID()) {
            Vector3 toAgent = transform.position - neighbor.transform.position;
            steeringForce += toAgent.normalized / toAgent.sqrMagnitude;
        }

        return steeringForce;

    }
    /// <summary>
    /// Returns the mean of the other agents' forward vectors minus this agent's forward. Example:
    /// neighbours facing (0,0,1) and (1,0,0), own forward (0,0,1), gives (0.5,0,-0.5). Zero is
    /// returned when there are no others.
    /// </summary>
    public Vector3 Alignment(List<NavMeshAgent> neighbors) {
        Vector3 obstacleHeading = new Vector3(0, 0, 0);
        int neigborCount = 0;
        foreach (NavMeshAgent agent in neighbors) {
            if (agent.gameObject.GetInstanceID() != gameObject.GetInstanceID()) {
                obstacleHeading+=agent.transform.forward;
                neigborCount++;
            }
        }
        
        if(neigborCount>0){ 
            obstacleHeading*=1f/neigborCount;
            obstacleHeading-= transform.forward;}

        return obstacleHeading;
    }
    /// <summary>
    /// Seeks the centroid of the other agents and normalizes, so only the direction matters; no
    /// others gives zero.
    /// </summary>
    public Vector3 Cohesion(List<NavMeshAgent> neighbors) {
        Vector3 cohesionForce = new Vector3(0f, 0f, 0f);
        Vector3 centerPos=new Vector3(0f,0f,0f);
        int neigborCount = 0;
        foreach (NavMeshAgent agent in neighbors) {
            if (agent.gameObject.GetInstanceID() != gameObject.GetInstanceID()) {
                centerPos += agent.transform.position;
                neigborCount++;
            }
        }
        if (neigborCount > 0) {
            centerPos *= 1f/neigborCount;
            cohesionForce=Seek(centerPos);
        }
        return cohesionForce.normalized;
    }
    /// <summary>
    /// Example: target straight ahead on x, speed 4, current velocity (1,0,0) gives (3,0,0).
    /// </summary>
    public Vector3 Seek(Vector3 targetPos) {
        Vector3 steeringVelocity = (targetPos - transform.position).normalized*Agent.speed;
        // The force is the desired velocity minus the current velocity.
        return steeringVelocity - Agent.velocity;
    }
    public Vector3 Flee(Vector3 targetPos) {
        Vector3 steeringVelocity = (transform.position-targetPos).normalized * Agent.speed;
        return steeringVelocity-Agent.velocity;
    }
    /// <summary>
    /// Beyond 100 units (compared squared, against 10000) there is no response. Otherwise the agent
    /// flees the pursuer's predicted position, with look-ahead = distance / (sum of speeds).
    /// </summary>
    public Vector3 Evade(NavMeshAgent pursuer) {
        Vector3 toPursuer = pursuer.transform.position - transform.position;

        double panicDistance = 100.0;
        if (toPursuer.sqrMagnitude > panicDistance * panicDistance)
            return new Vector3(0, 0, 0);
        float lookAheadTime = toPursuer.magnitude / (Agent.speed + pursuer.speed);

        return Flee(pursuer.transform.position + pursuer.velocity * lookAheadTime);

    }

    public Vector3 ObstacleAvoidance(List<NavMeshAgent> obstacles) {
       m_dDBoxLength=(m_MinDetectionBoxLength +
                       (Agent.speed/maxSpeed)*m_MinDetectionBoxLength);

            NavMeshAgent ClosestIntersectingObstacle=null;
            double DistToClosestIP = Double.MaxValue;

            Vector3 localPosOfClosestObstacle=new Vector3();
            
        foreach (NavMeshAgent agent in obstacles) {
            
               if (gameObject.GetInstanceID() == agent.gameObject.GetInstanceID()) {
                   continue;
               }
               // The threshold is a length, so it is squared before it is compared with the
               // squared distance.
               if ((transform.position - agent.transform.position).sqrMagnitude < m_dDBoxLength * m_dDBoxLength) {
                   // After this, local x points along the heading and local z is the lateral
                   // offset, which the tests below rely on.
                   localCoordinates.right = Agent.velocity;
                   Vector3 localPos = localCoordinates.InverseTransformPoint(agent.transform.position);

                   // Only obstacles ahead of the agent, whose lateral offset is under the combined
                   // radii, can be on a collision course.
                   if (localPos.x >= 0) {
                       float ExpandRadius = agent.radius + Agent.radius;
                       if (Math.Abs(localPos.z) < ExpandRadius) {
                           float cX = localPos.x;
                           float cZ = localPos.z;
                           // Intersects the local x axis with a circle of the combined radius
                           // around the obstacle. Example: cX=5, cZ=1, R=2 gives sqrt(3)≈1.73, so
                           // ip≈3.27. If the near hit is behind the agent, the far one is used.
                           double sqrtpart = Math.Sqrt((ExpandRadius * ExpandRadius) - (cZ * cZ));
                           double ip = cX - sqrtpart;

                           if (ip <= 0) {
                               ip = cX + sqrtpart;
                           }
                           if (ip < DistToClosestIP) {
                               DistToClosestIP = ip;
                               ClosestIntersectingObstacle = agent;
                               localPosOfClosestObstacle = localPos;
                           }
                       }
                   }
               }
           
       }
            Vector3 steeringForce = new Vector3();
            if (ClosestIntersectingObstacle != null) {
                // Ranges from 1 when the obstacle is at the box's far end to 2 when it is at x=0.
                // For example, a length of 20 and x=5 give 1.75.
                double multiplier = 1 + (m_dDBoxLength - localPosOfClosestObstacle.x) / m_dDBoxLength;
                Vector3 destination = Agent.destination;
                Vector3 agentPos = ClosestIntersectingObstacle.transform.position;
                Vector3 direction = agentPos - transform.position;
                direction.Normalize();
                // Points one obstacle radius to either side of the obstacle, across the line from
                // this agent. Whichever lies closer to the agent's destination decides the sign of
                // the lateral push.
                Vector3 r2 = ProjectedPerp(agentPos, direction, ClosestIntersectingObstacle.radius, false);
                Vector3 r1 = ProjectedPerp(agentPos, direction, ClosestIntersectingObstacle.radius, true);
                double sqrDistToDest = (r2 - destination).sqrMagnitude;
                double sqrDistUndestT = (r1 - destination).sqrMagnitude;
                if (sqrDistUndestT<sqrDistToDest) {
                    multiplier *= -1;
                }
                float CurveHeadOffset = (float)(ClosestIntersectingObstacle.radius*multiplier);
                double steeringFactor = 0.2;
                // Braking along the heading: radius 1 at x=5 gives (1-5)*0.2 = -0.8, a backward
                // component.
                float steeringForceMagnitude = (float)((ClosestIntersectingObstacle.radius -
                                      localPosOfClosestObstacle.x)*steeringFactor);
                steeringForce=new Vector3(steeringForceMagnitude, 0, CurveHeadOffset);
            }
            

    // Blue shows the force in the heading-aligned frame, red the world-space result.
    Debug.DrawLine(transform.position, transform.position + steeringForce, Color.blue);
        Vector3 ret = localCoordinates.TransformDirection(steeringForce);
        Debug.DrawLine(transform.position, transform.position + ret, Color.red);
        return ret;
    }

    private float CalculatePathLength() {
        NavMeshPath path = new NavMeshPath();
        Agent.CalculatePath(transform.position, path);
        float distance = 0;

        // With fewer than two corners, the straight distance to the first corner is used;
        // otherwise consecutive corner distances are summed.
        if(path.corners.Length<2){
             distance = (transform.position - path.corners[0]).magnitude;
        }
        else
        {
        for (int i = 1; i < path.corners.Length; i++)
        {
            distance+= Mathf.Abs(Vector3.Distance(path.corners[i-1], path.corners[i]));
        }
        }
        Debug.Log(distance);
        return distance;
    }

    private Vector3 NextCornerInPath() {
        NavMeshPath path = new NavMeshPath();
        Agent.CalculatePath(transform.position, path);
        return path.corners[0];
    }
    public Vector3 CollisionAvoidance(List<NavMeshAgent> obstacles) {
        float rechtVelocity = 5f;
        // The obstacle is projected against a point 5 units ahead along the heading, in x-z only,
        // so y of the result stays 0.
        Vector3 dVelocity = Agent.velocity.normalized * rechtVelocity;
        Debug.DrawLine(transform.position, transform.position + dVelocity, Color.blue);
        Vector3 dVelocityHalf = transform.position + Agent.velocity.normalized * rechtVelocity * 0.5f;
        NavMeshAgent mostThreatening = FindMostThreateningObstacle(obstacles);

        Vector3 dAvoidanceForce = new Vector3(0f, 0f, 0f);

        if (mostThreatening != null) {
            dAvoidanceForce.x = transform.position.x + dVelocity.x - mostThreatening.transform.position.x;
            dAvoidanceForce.z = transform.position.z + dVelocity.z - mostThreatening.transform.position.z;

            float safeDistance = 5f;
            // Whatever the geometry, a found obstacle always yields a push of length 5; without
            // one the result is zero.
            dAvoidanceForce = dAvoidanceForce.normalized * safeDistance;
            return dAvoidanceForce;
        }
        return Vector3.zero;
    }

    public NavMeshAgent FindMostThreateningObstacle(List<NavMeshAgent> obstacles) {
        NavMeshAgent mostThreatening = null;
        float dectionBoxDistance = 3f;
        foreach (NavMeshAgent agent in obstacles) {
            if (gameObject.GetInstanceID() != agent.gameObject.GetInstanceID()) {
                // Probes lie 3 and 1.5 units ahead along the heading. At zero velocity the
                // normalized vector is zero, so both probes sit on the agent.
                Vector3 ahead = transform.position + Agent.velocity.normalized * dectionBoxDistance;
                Vector3 ahead2 = transform.position + Agent.velocity.normalized * dectionBoxDistance * 0.5f;
                bool collision = LineIntersectsCircle(ahead, ahead2, agent);
                if (collision) {
                    // Among the obstacles that are hit, the one nearest to this agent wins.
                    if (mostThreatening == null ||
                        Vector3.Distance(transform.position, agent.transform.position) <
                        Vector3.Distance(transform.position, mostThreatening.transform.position)) {
                        mostThreatening = agent;
                    }
                }
            }
        }

        return mostThreatening;
    }

    public Vector3 ProjectedPerp(Vector3 origin, Vector3 dirNormal, float radius, bool swapHand) {
        // The two hands give the two perpendiculars of the direction in the x-z plane, so the two
        // results are opposite.
        Vector3 perp = (swapHand) ? new Vector3(dirNormal.z, 0, -dirNormal.x) : new Vector3(-dirNormal.z, 0, dirNormal.x);
        // Example: dir (1,0,0), origin (2,y,3), radius 1 gives (2,0,4) without swap and (2,0,2)
        // with it. y is always set to 0.
        Vector3 projectedPoint = new Vector3(origin.x+ radius*perp.x,0, origin.z+ radius*perp.z);
        return projectedPoint;
    }
    /// <summary>
    /// Checks only the two probe points, using 3D distance against the obstacle's radius, rather
    /// than the whole segment between them.
    /// </summary>
    private bool LineIntersectsCircle(Vector3 ahead, Vector3 ahead2, NavMeshAgent obstacle) {
        return (Vector3.Distance(obstacle.transform.position, ahead) <= obstacle.radius ||
                Vector3.Distance(obstacle.transform.position, ahead2) <= obstacle.radius);
    }
}

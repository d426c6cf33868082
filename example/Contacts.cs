using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The physics the host does: after each fixed step, for each ring from the top whose height the
/// ball went from at-or-above to below, the pieces under the ball get the trigger and collision
/// messages, and BallJumping's own code decides what follows.
/// </summary>
public class Contacts
{
    GameObject ball;
    float lastY;

    /// <summary>
    /// A piece is under the ball when the ball's angle about the tower's axis, less the piece's
    /// world yaw, lies in [0, 30) degrees.
    /// </summary>
    public static bool Under(Transform piece, double angle)
    {
        double d = ((angle - piece.rotation.eulerAngles.y) % 360 + 360) % 360;
        return Math.Round(d, 3) % 360 < 30;
    }

    public static double Angle(Transform ball)
    {
        return Math.Atan2(ball.position.x, ball.position.z) * 180 / Math.PI;
    }

    public void Check()
    {
        if (ball == null)
        {
            ball = GameObject.Find("Ball");
            if (ball == null)
            {
                return;
            }
            lastY = ball.transform.position.y;
        }
        Transform tower = ball.transform.parent.GetChild(0);
        double angle = Angle(ball.transform);
        for (int i = 0; i < tower.childCount; i++)
        {
            Transform ring = tower.GetChild(i);
            float y = ring.position.y;
            if (lastY >= y && ball.transform.position.y < y && Cross(ring, y, angle))
            {
                break;
            }
        }
        lastY = ball.transform.position.y;
    }

    /// <summary>
    /// True when the ball lands on the ring.
    /// </summary>
    bool Cross(Transform ring, float y, double angle)
    {
        Transform pickup = ring.GetChild(4);
        if (pickup.gameObject.activeInHierarchy && Under(pickup, angle))
        {
            ball.SendMessage("OnTriggerEnter", pickup.GetComponent<Collider>());
        }
        Transform wall = ring.GetChild(1);
        foreach (Transform hit in Hits(ring, angle))
        {
            if (!hit.gameObject.activeInHierarchy)
            {
                continue;
            }
            Vector3 p = ball.transform.position;
            ball.transform.position = new Vector3(p.x, y, p.z);
            Rigidbody body = ball.GetComponent<Rigidbody>();
            body.velocity = new Vector3(body.velocity.x, Math.Max(0, body.velocity.y), body.velocity.z);
            ball.SendMessage("OnCollisionEnter", new Collision(hit.GetComponent<Collider>()));
            if (hit.parent != wall || wall.gameObject.activeSelf)
            {
                return true;
            }
        }
        Transform gap = ring.GetChild(0);
        if (gap.gameObject.activeInHierarchy)
        {
            ball.SendMessage("OnTriggerEnter", gap.GetComponent<Collider>());
        }
        return false;
    }

    /// <summary>
    /// The colliders of the ring under that angle, in the order the ball meets them: an active
    /// wall's, the moving pieces', then the wing's if it is solid.
    /// </summary>
    public static List<Transform> Hits(Transform ring, double angle)
    {
        var hits = new List<Transform>();
        Transform wall = ring.GetChild(1);
        if (wall.gameObject.activeInHierarchy && Under(wall, angle))
        {
            hits.Add(wall.GetChild(0));
        }
        foreach (Transform piece in Children(ring.GetChild(3)))
        {
            if (piece.gameObject.activeInHierarchy && Under(piece, angle))
            {
                hits.Add(piece.GetChild(0));
            }
        }
        foreach (Transform wing in Children(ring.GetChild(2)))
        {
            if (Under(wing, angle) && Solid(wing))
            {
                hits.Add(wing.GetChild(1));
            }
        }
        return hits;
    }

    public static bool Solid(Transform wing)
    {
        return wing.GetChild(0).gameObject.activeSelf && wing.GetChild(1).GetComponent<MeshCollider>().enabled;
    }

    public static List<Transform> Children(Transform parent)
    {
        var list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            list.Add(parent.GetChild(i));
        }
        return list;
    }
}

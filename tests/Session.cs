using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game for each test, started as the example starts it with seed 7, driven
/// through the example's commands, with the printed lines captured.
/// </summary>
public abstract class Session
{
    readonly StringWriter log = new StringWriter();

    protected void Start(string config = "remote-config.json", string fetched = "fbRewadID")
    {
        ScenePlayController.isplayed = false;
        ScoreManager.score = 0;
        ScoreManager.highScore = 0;
        typeof(ScenePlayController).GetField("isMute", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(FacebookLoadAds).GetField("ntry", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", config);
        lock (Console.Out)
        {
            log.GetStringBuilder().Clear();
        }
        Console.SetOut(log);
        Program.Load(7);
        Run("frames 1");
        Assert.True(SpinWait.SpinUntil(() => Log.Contains(fetched), 10000), Log);
    }

    protected string Log
    {
        get
        {
            lock (Console.Out)
            {
                return log.ToString();
            }
        }
    }

    protected static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static ScenePlayController Play
    {
        get { return Find("ScenePlay").GetComponent<ScenePlayController>(); }
    }

    protected static Transform Ball
    {
        get { return Find("Ball").transform; }
    }

    protected static Rigidbody Body
    {
        get { return Ball.GetComponent<Rigidbody>(); }
    }

    protected static BallJumping Jumping
    {
        get { return Ball.GetComponent<BallJumping>(); }
    }

    protected static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 600 && !condition(); i++)
        {
            Run("frames 1");
        }
        Assert.True(condition());
    }

    /// <summary>
    /// The ring the ball meets next: the first at or below it.
    /// </summary>
    protected static Transform NextRing()
    {
        return Contacts.Children(Find("Tower").transform).Find(ring => ring.position.y <= Ball.position.y + 0.01f);
    }

    protected static bool Deadly(Transform wing)
    {
        return Contacts.Solid(wing) && wing.GetChild(0).GetComponent<MeshRenderer>().material.color == Play.GetComponent<KeyPre>().defaultDeathColor;
    }

    protected static bool Safe(Transform wing)
    {
        return Contacts.Solid(wing) && !Deadly(wing);
    }

    /// <summary>
    /// Turns the tower in one swipe so that the first wing of the ring that pick takes, clear of
    /// wall and moving pieces, is under the ball.
    /// </summary>
    protected static bool Aim(Transform ring, Func<Transform, bool> pick)
    {
        foreach (Transform wing in Contacts.Children(ring.GetChild(2)))
        {
            double yaw = wing.rotation.eulerAngles.y;
            if (Contacts.Hits(ring, yaw + 15).TrueForAll(hit => hit.parent == wing) && pick(wing))
            {
                double turn = ((165 - yaw) % 360 + 540) % 360 - 180;
                Run("swipe " + (-turn * 1.2).ToString(CultureInfo.InvariantCulture) + " 1");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Falls through an open slot of the next ring.
    /// </summary>
    protected static void Drop()
    {
        Transform ring = NextRing();
        Assert.True(Aim(ring, wing => !Contacts.Solid(wing)));
        Until(() => Ball.position.y < ring.position.y - 0.01f);
    }

    /// <summary>
    /// Lands on a wing of the next ring that pick takes: the ball bounces or is stopped.
    /// </summary>
    protected static void Land(Func<Transform, bool> pick)
    {
        Assert.True(Aim(NextRing(), pick));
        Until(() => Body.velocity.y < 0 || Body.isKinematic);
        Until(() => Body.velocity.y > 0 || Body.isKinematic);
    }

    /// <summary>
    /// Goes down, landing safely after each ring passed, to the first deadly wing, and lands on it.
    /// </summary>
    protected static void Die()
    {
        while (!Aim(NextRing(), Deadly))
        {
            Drop();
            Land(Safe);
        }
        Until(() => Body.isKinematic);
    }
}

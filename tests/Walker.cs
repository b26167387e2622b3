using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Walks the home base as a player would: from the title with Fire, cell by cell with Turn and
/// Thrust, and into the base's people to talk to them.
/// </summary>
public static class Walker
{
    // From the title with Fire, until the player may walk.
    public static Session Enter(Session s = null)
    {
        s = s ?? new Session();
        s.Do("wait 2\npress Fire\nwait 4");
        return s;
    }

    public static Vector3 Where(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    // Holds the axis until the player is half way into the cell (x, z), then lets go so the step
    // ends there.
    public static void WalkTo(Session s, string axis, int value, float x, float z, Action eachFrame = null)
    {
        s.Do("axis " + axis + " " + value);
        for (int n = 0; n < 500 && (Where("Player") - new Vector3(x, 0, z)).magnitude > 0.5f; n++)
        {
            s.Do("wait 0.02");
            eachFrame?.Invoke();
        }
        s.Do("axis " + axis + " 0\nwait 0.5");
        Assert.Equal(new Vector3(x, 0, z), Where("Player"));
        Assert.DoesNotContain("Exception", s.Log);
    }

    // Holds the axis until the player walks into someone and the talk starts, then lets go and
    // gives the lines a second to show.
    public static void Talk(Session s, string axis, int value)
    {
        PlayerLogManager log = GameObject.Find("Player").GetComponent<PlayerLogManager>();
        s.Do("axis " + axis + " " + value);
        for (int n = 0; n < 500 && !log.RefLogBusy(); n++)
            s.Do("wait 0.02");
        s.Do("axis " + axis + " 0\nwait 1");
        Assert.True(log.RefLogBusy());
    }

    public static void WaitForScene(Session s, string scene, Action eachFrame = null)
    {
        for (int n = 0; n < 400 && Host.ActiveScene != scene; n++)
        {
            s.Do("wait 0.02");
            eachFrame?.Invoke();
        }
        Assert.Equal(scene, Host.ActiveScene);
    }
}

// Stand-in for the golf game, which can't be had here: only the members PuttOnly and its
// example call, written from those callers. A swing or a pitch is kept, not played.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Hittable
{
    public Vector3 LastDirection { get; private set; }
    public bool LastIsPutt { get; private set; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HitWithGolfSwing(Vector3 worldDirection, bool isPutt, PlayerGolfer hitter)
    {
        Keep(worldDirection, isPutt);
    }

    // The host's handler of a swing command, named as the network layer generates it.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UserCode_CmdHitWithGolfSwing__Vector3__Boolean__PlayerGolfer(Vector3 worldDirection, bool isPutt, PlayerGolfer hitter)
    {
        Keep(worldDirection, isPutt);
    }

    private void Keep(Vector3 worldDirection, bool isPutt)
    {
        LastDirection = worldDirection;
        LastIsPutt = isPutt;
    }
}

public class PlayerGolfer : MonoBehaviour
{
    public float Pitch { get; private set; }

    public void SetPitch(float pitch) => SetPitchInternal(pitch);

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetPitchInternal(float pitch) => Pitch = pitch;
}

public static class GameManager
{
    public static PlayerGolfer LocalPlayerAsGolfer { get; set; }
}

[AttributeUsage(AttributeTargets.Method)]
public class CCommandAttribute : Attribute
{
    public CCommandAttribute(string name, string description, bool hostOnly, bool serverOnly)
    {
        Name = name;
    }

    public string Name { get; }
}

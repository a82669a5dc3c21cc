/*
 * Base for missions that, on completion, run a subclass-supplied coroutine instead of being
 * removed at once, while failure destroys this component immediately.
 */
using System.Collections;
using UnityEngine;

public abstract class DelayedDelete : Mission
{
    public abstract IEnumerator DeleteAfterDistance();

    public override void MissionComplete()
    {
        // Calls made after bMissionOver is set do nothing.
        if (bMissionOver) return;

        base.MissionComplete();
        // Any other coroutine of this mission is stopped, so only DeleteAfterDistance keeps
        // running.
        StopAllCoroutines();
        StartCoroutine(DeleteAfterDistance());
    }

    public override void MissionFailed()
    {
        if (bMissionOver) return;

        base.MissionFailed();
        Destroy(this);
    }
}

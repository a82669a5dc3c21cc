/*
 * Mission base that, on success or failure, runs the shared ending once and then removes its own
 * component straight away.
 */
using UnityEngine;

public abstract class InstantDelete : Mission {
    protected InstantDelete() {
    }

    public override void MissionComplete() {
        if (bMissionOver) {
            return;
        }

        base.MissionComplete();
        Destroy(this);
    }

    public override void MissionFailed() {
        if (bMissionOver) {
            return;
        }

        base.MissionFailed();
        Destroy(this);
    }
}

/*
 * Rescue mission that spawns mission zombies in the area, places a panicking person at the area's
 * spawn point, and switches that person to a happy animation on success. DeleteAfterDistance polls
 * every 0.2 seconds until the car is at least 100 units from the person, then hides the person and
 * removes this component. Cleanup removes the spawned zombies and destroys the person.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class SavePeople : DelayedDelete {
	Animator m_animator;
	Transform m_carTransform;
	GameObject m_objCharacter;

	public SavePeople() {
	}

	public override void SetUp(MissionData data, Transform areaLocation)
	{
		base.SetUp(data, areaLocation);

		m_ZombieSpawner.MissionZombiesSpawn(areaLocation, m_data.m_nObjectivesToComplete);

		//Instantiate a person
		m_objCharacter = Instantiate((GameObject)data.m_extraObjects[0], ((Transform)data.m_extraObjects[1]).position, ((Transform)data.m_extraObjects[1]).rotation);

        // Index 2 is null for areas that are not female, which leaves the prefab's own material.
        if (data.m_extraObjects[2] != null) {
            var render = m_objCharacter.GetComponentInChildren<SkinnedMeshRenderer>();
            render.material = (Material)data.m_extraObjects[2];
        }

		m_carTransform = GameManager.carTransform;

		//Make person running
		m_animator = m_objCharacter.GetComponent<Animator>();
		m_animator.SetTrigger("TriggerPanic");	
	}

    public override void MissionComplete() {
        if(bMissionOver)
			return;

		base.MissionComplete();
		// Clears a panic trigger that may still be pending, so only the happy trigger is queued.
		m_animator.ResetTrigger("TriggerPanic");	
        m_animator.SetTrigger("TriggerHappy");
    }

    public override IEnumerator DeleteAfterDistance() {
		float fDist = 0f;

		while(fDist < 100f)
		{
			fDist = Vector3.Distance(m_carTransform.transform.position, m_objCharacter.transform.position);
            yield return new WaitForSeconds(0.2f);
		}

		m_objCharacter.SetActive(false);

		// due to object pooling we can start the next one before this one has finished.
		Destroy(this);
	}

    protected override void OnMissionCleanUp()
    {
        m_ZombieSpawner.RemoveMissionZombies(m_data.m_nObjectivesToComplete);
        Destroy(m_objCharacter.gameObject);
    }
}

using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// Is attached to the mission object that starts the next mission
/// when triggered.
/// </summary>
public class StartMission : Waypoint 
{
	public void Start () 
	{
        material.SetColor("_TintColor", normalColor);
		// Once the fade finishes, the start marker destroys itself.
		OnFadeComplete = () => {
            Destroy(gameObject);
        };
    }

    public override void OnTriggerEnter(Collider other)
    {
        // The triggered flag keeps repeat collider entries from showing the banner more than once.
        if(triggered)
            return;

        base.OnTriggerEnter(other);

		if(MissionBanner.DisplayBanner != null)
			MissionBanner.DisplayBanner();
		
        GameManager.Instance.miniMap.RemoveTarget(transform);
    }
}

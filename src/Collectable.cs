/*
 * Networked pickup that reacts on the server when a player's collider enters its trigger. It calls
 * that player's zombie-kill command, then destroys itself across the network, and a synced flag
 * stops this from running twice.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(NetworkTransform))]
public class Collectable : NetworkBehaviour {
	
	[SyncVar]
	public bool m_isDestroyed = false;
	protected NetworkTransform m_netTransform;

	void Start () 
    {
        m_netTransform = GetComponent<NetworkTransform>();
    }

    [ServerCallback]
    private void OnTriggerEnter(Collider collision)
    {
        if(!collision.CompareTag("PlayerCollider"))
            return;
        
		if (m_isDestroyed)
			return;

        // The controller sits on a parent of the tagged collider, so the lookup walks up the
        // hierarchy.
        ZombieSmashController smasher = collision.gameObject.GetComponentInParent<ZombieSmashController>();

        smasher.CmdKillZombie();
            
        DestroyCollectable();
    }

	[Server]
	public void DestroyCollectable()
	{
		if (m_isDestroyed)
			return;

		m_isDestroyed = true;
		NetworkServer.Destroy(gameObject);
	}
}

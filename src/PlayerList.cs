/*
 * Keeps the lobby's player rows under one content transform, and m_Instance exposes the most
 * recently enabled list. Adding or removing a player sets the lobby manager's minPlayers to the
 * current count once that count is at least two.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayerList : MonoBehaviour
{
    public RectTransform playerListContentTransform;
    protected VerticalLayoutGroup m_Layout;
    List<LobbyPlayer> m_Players = new List<LobbyPlayer>();

    public static PlayerList m_Instance = null;

    void OnEnable()
    {
        m_Instance = this;
        m_Layout = playerListContentTransform.GetComponent<VerticalLayoutGroup>();
    }

    void Update()
    {
        if (m_Layout)
        {
            // Alternating between two values means the alignment changes every frame, which marks
            // the layout group for a rebuild each frame.
            m_Layout.childAlignment = ((Time.frameCount % 2) == 0 ? TextAnchor.UpperCenter : TextAnchor.UpperLeft);
        }
    }

    public void AddPlayer(LobbyPlayer player)
    {
        m_Players.Add(player);
        player.transform.SetParent(playerListContentTransform, false);

		if ( m_Players.Count >= 2 )
				 NetGameHosting.singleton.minPlayers = m_Players.Count ;
	}

    public void RemovePlayer(LobbyPlayer player)
    {
        m_Players.Remove(player);

		// minPlayers is never lowered below two here: with 3 players, two leaving gives minPlayers
		// 2 while only 1 player remains.
		if ( m_Players.Count >= 2 )
					NetGameHosting.singleton.minPlayers = m_Players.Count ;
	}

    public LobbyPlayer GetPlayer(int connectionId)
    {
        for (int i = 0; i < m_Players.Count; ++i)
        {
            // connectionToClient is set only on the server. Returns null when no player matches.
            if (connectionId == m_Players[i].connectionToClient.connectionId)
            {
                return m_Players[i];
            }
        }

        return null;
    }
}

/*
 * Tests for the local-network lobby and the networked round, driven through the Lobby scene. One
 * test hosts a room, readies up and follows the countdown into the play scene. It then checks that
 * a zombie hit scores, that touches steer and reverse the car, and that the game-over ranking
 * lists the players. A second round checks that the old car is gone from the ranking and that a
 * crate kills a zombie. The other test sends broadcasts from a second transport host and checks
 * that a malformed one makes no room row, while a valid one makes a row whose button joins as a
 * client.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests
{
	/// <summary>
	/// Unlike a plain lookup, this returns null when the object is missing, so absent rows can be
	/// asserted.
	/// </summary>
	static string TextAt(string path)
	{
		GameObject go = GameObject.Find(path);
		return go == null ? null : go.GetComponent<Text>().text;
	}

	[Fact]
	public void HostCreatesARoomIsReadyAndPlaysARoundToTheRanking()
	{
		Runner runner = World.Start("Lobby");
		// The room's size (4) is not the inspector's default: the lobby takes the room's.
		NetGameHosting.singleton.maxPlayers = 2;
		runner.Execute("click NetGameHosting/ServerPanel/CreateRoom");
		// The lobby gets four slots even though maxPlayers was set to 2 just before.
		Assert.Equal(4, NetGameHosting.singleton.lobbySlots.Length);
		Assert.True(GameObject.Find("NetGameHosting/LobbyPanel").activeSelf);
		// Creating the room also starts the host's broadcast.
		Assert.True(NetBroadcastRoom.singleton.CheckIfServerRunning());
		runner.Execute("click NetGameHosting/LobbyPanel/Ready");

		Text countdown = NetGameHosting.singleton.m_txtCountDown;
		List<string> seen = new List<string>();
		// Each distinct, non-empty countdown text is recorded in order until the play scene is
		// active, for up to 8 seconds.
		Assert.True(World.RunUntil(() =>
		{
			if (countdown.text != "" && seen.LastOrDefault() != countdown.text) seen.Add(countdown.text);
			return SceneManager.GetActiveScene().name == Scenes.PlayScene;
		}, 8f));
		Assert.Equal(new[] { "5", "4", "3", "2", "1", "0" }, seen);
		Assert.False(NetGameHosting.singleton.m_CountdownPanel.activeSelf);

		ZombieSmashController car = Object.FindObjectOfType<ZombieSmashController>();
		Assert.True(car.GetComponent<NetworkCarController>().isLocalPlayer);
		Assert.Equal("Player 1", car.m_carController.m_rPlayerName);
		// One step lets the round's UI fill in; a round starts at 20 seconds.
		Engine.Step();
		Assert.Equal("Time: 0:20", TextAt("Canvas/MainPanel/Time"));

		NetZombie zombie = null;
		// The lambda keeps the found zombie, and waits until its skin is shown and it can be hit.
		Assert.True(World.RunUntil(() => (zombie = Object.FindObjectOfType<NetZombie>()) != null && zombie.zombieSkin.activeSelf, 5f));
		int before = car.m_nZombiesHit;
		// Placing the zombie on the car counts as a hit within one step. The hit raises the score,
		// hides the zombie and spawns a death effect.
		zombie.transform.position = car.transform.position;
		Engine.Step();
		Assert.Equal(before + 1, car.m_nZombiesHit);
		Assert.Equal("Player 1: " + (before + 1), car.m_carController.m_txtScoreZone.text);
		Assert.False(zombie.gameObject.activeSelf);
		Assert.NotNull(Object.FindObjectOfType<ZombieDeathFX>());

		// A finger on the right half steers right; two fingers back up.
		float heading = car.transform.eulerAngles.y;
		Input.SetTouches(new Vector2(Screen.width * 0.75f, Screen.height / 2f));
		runner.Execute("wait 0.2");
		// A positive change in heading of 5 to 180 degrees is a turn to the right.
		Assert.InRange(Mathf.DeltaAngle(heading, car.transform.eulerAngles.y), 5f, 180f);
		Input.SetTouches(new Vector2(Screen.width * 0.25f, Screen.height / 2f), new Vector2(Screen.width * 0.75f, Screen.height / 2f));
		runner.Execute("wait 1");
		// A negative dot product with the car's forward means it moves backward.
		Assert.True(Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.transform.forward) < 0f);
		// Clearing the touches stops steering for the rest of the round.
		Input.SetTouches();

		Assert.True(World.RunUntil(() => GameObject.Find("Canvas/GameOver") != null, 20f));
		Assert.Equal("Time: 0:00", NetZombieSmashManager.s_Instance.m_uiTime.text);
		Assert.Equal("Player 1", TextAt("Canvas/GameOver/Content/Player0/Player"));
		Assert.Equal(car.m_nZombiesHit.ToString(), TextAt("Canvas/GameOver/Content/Player0/Score"));
		// With a single player there is no second ranking row.
		Assert.Null(GameObject.Find("Canvas/GameOver/Content/Player1"));

		// A second round: the first round's car is gone from the ranking, and a crate that hits a zombie kills it.
		NetGameHosting.singleton.ServerChangeScene(Scenes.PlayScene);
		Engine.Step();
		Assert.True(World.RunUntil(() => (zombie = Object.FindObjectOfType<NetZombie>()) != null && zombie.zombieSkin.activeSelf, 5f));
		// A bare object with a collider and a rigidbody, placed on the zombie, counts as a crate.
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<Rigidbody>();
		crate.transform.position = zombie.transform.position;
		Engine.Step();
		Assert.Empty(Engine.exceptions);
		Assert.False(zombie.gameObject.activeSelf);
		Assert.True(World.RunUntil(() => GameObject.Find("Canvas/GameOver") != null, 25f));
		Assert.Null(GameObject.Find("Canvas/GameOver/Content/Player1"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ABroadcastFromAnotherHostIsARoomRowAndAMalformedOneIsNot()
	{
		Runner runner = World.Start("Lobby");
		runner.Execute("click NetGameHosting/ServerPanel/Refresh");
		NetBroadcastRoom room = NetBroadcastRoom.singleton;
		// A second transport host with one connection sends the test's broadcasts.
		int other = NetworkTransport.AddHost(new HostTopology(new ConnectionConfig(), 1), 0);
		byte error;

		// The payload is UTF-16 text; its first field is not a number, which makes it malformed.
		byte[] bad = Encoding.Unicode.GetBytes("x:Bad:4");
		Assert.True(NetworkTransport.StartBroadcastDiscovery(other, room.m_BroadcastPort, room.m_BroadcastKey, room.m_BroadcastVersion, room.m_BroadcastSubVersion, bad, bad.Length, 1000, out error));
		runner.Execute("wait 1.5");
		Assert.Contains(World.Log, l => l.StartsWith("Ignoring malformed broadcast"));
		Assert.Null(GameObject.Find("NetGameHosting/ServerPanel/Rooms/Content/Row0"));

		// The first broadcast is stopped before the valid one is sent.
		NetworkTransport.StopBroadcastDiscovery();
		// The valid payload gives port 7000 and room name Other, as the checks below show.
		byte[] good = Encoding.Unicode.GetBytes("7000:Other:4");
		Assert.True(NetworkTransport.StartBroadcastDiscovery(other, room.m_BroadcastPort, room.m_BroadcastKey, room.m_BroadcastVersion, room.m_BroadcastSubVersion, good, good.Length, 1000, out error));
		runner.Execute("wait 2.5");
		Assert.Equal("Other", TextAt("NetGameHosting/ServerPanel/Rooms/Content/Row0/Name"));
		Assert.Null(GameObject.Find("NetGameHosting/ServerPanel/Rooms/Content/Row1"));

		runner.Execute("click NetGameHosting/ServerPanel/Rooms/Content/Row0/Button");
		// Joining takes the port from the broadcast. The address is this machine's own, since the
		// broadcast came from here.
		Assert.Equal(7000, NetGameHosting.singleton.networkPort);
		Assert.Equal(Network.player.ipAddress, NetGameHosting.singleton.networkAddress);
		Assert.True(NetworkClient.active);
		Assert.True(GameObject.Find("NetGameHosting/LobbyPanel").activeSelf);
		// Once joined as a client, this side runs no server.
		Assert.False(room.CheckIfServerRunning());
	}
}

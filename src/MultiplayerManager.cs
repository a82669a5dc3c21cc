/*
 * Drives the room-browser screen. The create button hosts a four-player room named after the
 * device. Refresh clears the list and starts listening for room broadcasts, and OnNewEntry adds
 * one row per reported room. Each row's join button receives that room's address and port.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;

public class MultiplayerManager : MonoBehaviour {

	NetGameHosting m_Serverhosting;
	NetBroadcastRoom m_Broadcast;

	public Button btnCreateRoom;
	public Button btnRefresh;
	public GameObject m_Content;
	public GameObject m_RowPrefab;
	public float m_StartingY;
	public float m_SpaceBetweenRows;

	public RectTransform m_rectTransform;
	public RectTransform m_rectTransformRow;

	int m_CurrIndex = 0;
	public ScrollRect m_ScrollRect;

	// Use this for initialization
	void Start () {
		m_Broadcast = NetBroadcastRoom.singleton;
		
				btnCreateRoom.onClick.AddListener (OnCreateRoom);
				btnRefresh.onClick.AddListener (OnRefresh);

	}

	public void OnCreateRoom(){
		string dspName = SystemInfo.deviceName;
		// The check is case-sensitive, so only a name containing lowercase "unknown" falls back to
		// the device model.
		if(dspName.Contains("unknown"))
			dspName = SystemInfo.deviceModel;
		NetGameHosting.singleton.CreateRoom (dspName, 4);
	}

	public void OnRefresh(){
		DeleteAll ();
		// If a listen loop is already running, StartBroadcast declines, but InitializeBroadcast
		// has just replaced the room table, so the running loop reports each room again into the
		// cleared list.
		m_Broadcast.InitializeBroadcast ();
		m_Broadcast.StartBroadcast (false, OnNewEntry);
	}

	public void OnNewEntry(string roomName, string IP, string port){
		GameObject rowChild = Instantiate(m_RowPrefab);
		rowChild.transform.SetParent(m_Content.transform,false);
		
		// The counter keeps row names unique, because the lookups below find the row's children by
		// the paths RowN/Name and RowN/Button; DeleteAll resets it to zero.
		rowChild.name = "Row" + m_CurrIndex;
		
		//find sibling Text
		GameObject nameText = GameObject.Find (rowChild.name+"/Name");
		if (nameText != null) {
			Text txtName = nameText.GetComponent<Text>();
			txtName.text = roomName;
		}
		
		GameObject RoomInfoObject = GameObject.Find (rowChild.name+"/Button");
		
		if (RoomInfoObject != null) {
			RoomInfo roomInfo = RoomInfoObject.GetComponent<RoomInfo>();
			roomInfo.SetInfo(IP,port);
		}
		
		
		
		m_CurrIndex ++;
	}


	public void DeleteAll(){
		m_CurrIndex = 0;
		foreach (Transform transform in m_Content.transform) {
			// Destroy
			Destroy(transform.gameObject);
		}
	}
}

/*
 * Shows one room at a time, tracked by currentRoomIndex, in response to enter-room events. It also
 * alters house objects and restarts their loops on request. Indexes fall back to 0, so room 0
 * counts as current at startup and after leaving.
 */
using UnityEngine;


public class RoomManager : MonoBehaviour
{
    private static RoomManager instance;
    public static RoomManager Instance { get { return instance; } }

    [SerializeField] private RoomController[] rooms;
    [SerializeField] private InteractableHouseObject[] houseObjects;

    private int currentRoomIndex = 0;

    void Awake()
    {
        if (instance != null) Destroy(this);
        else instance = this;
    }

    void Start()
    {
        EventManager.Instance.OnEnterRoom += EnterRoom;
        EventManager.Instance.OnAlterHouseObject += OnAlterObject;
        EventManager.Instance.PlayAllAlteredSound += PlayAllAlteredSound;
    }

    void OnDestroy()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.OnEnterRoom -= EnterRoom;
            EventManager.Instance.OnAlterHouseObject -= OnAlterObject;
            EventManager.Instance.PlayAllAlteredSound -= PlayAllAlteredSound;
        }
    }

    void Update()
    {
        
    }
    
    private void LeaveRoom()
    {
        if (!CurrentRoomValid()) return;

        EventManager.Instance.LaunchEventLeaveRoom(rooms[currentRoomIndex].RoomName);
        // Listeners hear the leave event before the room is deactivated and its objects get
        // ExitObjectRoom.
        rooms[currentRoomIndex].gameObject.SetActive(false);
        rooms[currentRoomIndex].ExitRoom();
        currentRoomIndex = 0;
    }

    private void EnterRoom(string roomName)
    {
        // Make sure no room is visible when arriving
        if (CurrentRoomValid() && rooms[currentRoomIndex].RoomName != roomName) LeaveRoom();

        // An unknown name returns 0, so room 0 is entered instead.
        currentRoomIndex = FindRoomByName(roomName);
        rooms[currentRoomIndex].gameObject.SetActive(true);
        rooms[currentRoomIndex].EnterRoom();
    }

    private bool CurrentRoomValid()
    {
        return currentRoomIndex >= 0 && currentRoomIndex < rooms.Length;
    }

    private int FindRoomByName(string roomName)
    {
        for (int i = 0; i < rooms.Length; ++i) if (rooms[i].RoomName == roomName) return i;
        return 0;
    }

    private void OnAlterObject(string name)
    {
        for (int i = 0; i < houseObjects.Length; i++)
        {
            // No break: every house object with this name is altered.
            if (name == houseObjects[i].Name) houseObjects[i].SetAltered(true);
        }
    }

    public void SetObjectText(Objective[] objectives)
    {
        for (int i = 0; i < objectives.Length; ++i)
        {
            string objName = objectives[i].sObjectName;
            string text = objectives[i].text;

            for (int j = 0; j < houseObjects.Length; ++j)
            {
                if (houseObjects[j].Name == objName)
                {
                    // Only the first house object per objective name gets the text.
                    houseObjects[j].SetText(text);
                    break;
                }
            }
        }
    }

    public void DisableAllRooms()
    {
        // Leaves currentRoomIndex unchanged and calls no ExitRoom.
        for (int i = 0; i < rooms.Length; i++) rooms[i].gameObject.SetActive(false);
    }

    private void PlayAllAlteredSound()
    {
        foreach ( InteractableHouseObject v in houseObjects)
        {
            if (v.IsOn) v.PlaySound();
        }
    }

    public RoomController GetRoom(string roomName)
    {
        foreach (RoomController room in rooms)
            if (room.RoomName == roomName) return room;
        // Returns null when no room has this name.
        return null;
    }
}

/*
 * Holds one room's name and interactables. Enter and exit calls go to every object, and sprite
 * changes go to the first object whose Name matches.
 */
using UnityEngine;

public class RoomController : MonoBehaviour
{
    [SerializeField] private string sRoomName;
    /// <summary>
    /// The setter does nothing; the name comes only from the serialized field.
    /// </summary>
    public string RoomName { get { return sRoomName; } private set { } }

    [SerializeField] private IInteractableObject[] interactableObjects;

    public void EnterRoom()
    {
        foreach (IInteractableObject obj in interactableObjects)
        {
            obj.EnterObjectRoom();
        }
    }

    public void ExitRoom()
    {
        foreach (IInteractableObject obj in interactableObjects)
        {
            obj.ExitObjectRoom();
        }
    }
    
    public void SetObjectSprite(string objName, Sprite sp)
    {
        foreach (IInteractableObject obj in interactableObjects)
        {
            // Only the first match is changed; later duplicates keep their sprite, and an unknown
            // name changes nothing.
            if (obj.Name == objName)
            {
                obj.SetSprite(sp);
                break;
            }
        }
    }

    public void SetObjectSpriteNormal(string objName, Sprite sp)
    {
        foreach (IInteractableObject obj in interactableObjects)
        {
            if (obj.Name == objName)
            {
                obj.SetSpriteNormal(sp);
                break;
            }
        }
    }

    public void SetObjectSpriteAltered(string objName, Sprite sp)
    {
        foreach (IInteractableObject obj in interactableObjects)
        {
            if (obj.Name == objName)
            {
                obj.SetSpriteAltered(sp);
                break;
            }
        }
    }
}

/*
 * Clicking the door runs the base interaction, then raises an enter-room event naming
 * sTargetRoomName.
 */
using UnityEngine;

public class InteractableDoor : IInteractableObject
{
    [SerializeField] private string sTargetRoomName;

    public override void Interact()
    {
        // Ignored while the eyes are closed, flow disables interaction, or an outside view shows.
        if (!EyeController.Instance.IsEyeOpen || !FlowManager.Instance.InteractionOn || OutsideViewController.IsVisible) return;

        base.Interact();

        EventManager.Instance.LaunchEventEnterRoom(sTargetRoomName);
    }
}

/*
 * Clicking, under the same guard as other interactables, runs the base interaction and activates
 * the assigned outsideView object.
 */
using UnityEngine;

public class InteractableView : IInteractableObject
{
    [SerializeField] private GameObject outsideView;

    public override void Interact()
    {
        if (!EyeController.Instance.IsEyeOpen || !FlowManager.Instance.InteractionOn || OutsideViewController.IsVisible) return;

        base.Interact();

        outsideView?.SetActive(true);
    }
}

/*
 * Static IsVisible mirrors whether this view is enabled, and other interactables check it to block
 * input. Clicking the view hides it.
 */
using UnityEngine;

public class OutsideViewController : IInteractableObject
{
    public static bool IsVisible = false;

    public override void Awake()
    {
        base.Awake();
        ignoreHighlight = true;
    }


    void OnEnable()
    {
        IsVisible = true;     
    }

    void OnDisable()
    {
        IsVisible = false;
    }

    public override void Interact()
    {
        // The IsVisible check is left out because this object is the visible view.
        if (!EyeController.Instance.IsEyeOpen || !FlowManager.Instance.InteractionOn) return;

        base.Interact();

        gameObject.SetActive(false);
    }
}

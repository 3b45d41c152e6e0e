/*
 * Base for clickable scene objects. Selecting one calls Interact, which raises EventManager's
 * interaction event with the object's name and on state. It does so only when the eyes are open,
 * FlowManager allows interaction and OutsideViewController.IsVisible is false. Hovering highlights
 * the object by tinting its sprite yellow or, without a SpriteRenderer, by scaling it up 5
 * percent. Exiting hover, disabling the object and room changes restore it.
 */
using UnityEngine;

public abstract class IInteractableObject : MonoBehaviour
{
    [SerializeField]
    protected bool bIsOn;

    [SerializeField]
    protected string sName;

    [SerializeField]
    protected Vector2 vPosition;
    private Vector3 savedScale;

    [SerializeField]
    protected SpriteRenderer spRenderer;

    protected bool ignoreHighlight;

    public bool IsOn
    {
        get
        {
            return bIsOn;
        }
    }
    public string Name
    {
        get
        {
            return sName;
        }
    }

    public virtual void Awake()
    {
        // Overwrites the serialized renderer with the one on this object; if there is none it
        // becomes null and the scale highlight is used.
        spRenderer = GetComponent<SpriteRenderer>();
        savedScale = transform.localScale;
    }

    public virtual void Interact()
    {
        if (!EyeController.Instance.IsEyeOpen || !FlowManager.Instance.InteractionOn || OutsideViewController.IsVisible)
            return;

        Debug.Log("Interact with " + sName);
        OnInteractEvent();
    }

    /// <summary>
    /// Subclasses can override this to change what an interaction raises while keeping the checks
    /// in Interact.
    /// </summary>
    protected virtual void OnInteractEvent()
    {
        EventManager.Instance.LaunchEventInteractWithObject(sName, bIsOn);
    }

    public void OnItemSelect()
    {
        ItemSelect();
    }

    public void OnItemEnterHover()
    {
        ItemEnterHover();
    }

    public void OnItemExitHover()
    {
        ItemExitHover();
    }

    protected virtual void ItemSelect()
    {
        Interact();
    }

    protected virtual void ItemEnterHover()
    {
        Debug.Log("Interact with " + sName);

        if (ignoreHighlight)
            return;

        if (spRenderer)
        {
            spRenderer.color = Color.yellow;
        }
        else
        {
            // The scale is saved on each hover so restoring it stays correct if it changed in
            // between; for example, (2, 2, 1) becomes (2.1, 2.1, 1.05).
            savedScale = transform.localScale;
            transform.localScale = savedScale * 1.05f;
        }
    }

    protected virtual void ItemExitHover()
    {
        if (ignoreHighlight)
            return;

        if (spRenderer)
        {
            spRenderer.color = Color.white;
        }
        else
            transform.localScale = savedScale;
    }

    /// <summary>
    /// Resets the highlight so an object hidden while hovered does not come back tinted or
    /// enlarged.
    /// </summary>
    private void OnDisable()
    {
        if (ignoreHighlight)
            return;

        if (spRenderer)
        {
            spRenderer.color = Color.white;
        }
        else
            transform.localScale = savedScale;
    }

    /// <summary>
    /// Unlike the hover methods, room changes reset the highlight even when ignoreHighlight is set.
    /// </summary>
    public virtual void EnterObjectRoom()
    {
        if (spRenderer)
        {
            spRenderer.color = Color.white;
        }
        else
            transform.localScale = savedScale;
    }

    public virtual void ExitObjectRoom()
    {
        if (spRenderer)
        {
            spRenderer.color = Color.white;
        }
        else
            transform.localScale = savedScale;
    }

    public void SetSprite(Sprite sp)
    {
        spRenderer.sprite = sp;
    }

    /// <summary>
    /// Empty hooks for subclasses that keep separate normal and altered sprites.
    /// </summary>
    public virtual void SetSpriteNormal(Sprite sp)
    {
    }

    public virtual void SetSpriteAltered(Sprite sp)
    {
    }
}

/*
 * Toggles a house object between its normal and altered looks, along with its looping clip and
 * diegetic text. bIsOn is the single switch: SetAltered changes visuals and text, PlaySound starts
 * the loop at outsideRoomVolume, and EnterObjectRoom and ExitObjectRoom move the volume between
 * the inside and outside levels. A clip is stopped by its asset name when the object returns to
 * normal.
 */
using UnityEngine;

public class InteractableHouseObject : IInteractableObject
{
    [SerializeField] private bool bIsTogglable = true;
    [SerializeField] private Sprite normalSprite;
    [SerializeField] private Sprite alteredSprite;

    [SerializeField] private AudioClip alteredAudio;
    [SerializeField] private float insideRoomVolume = 1f;
    [SerializeField] private float outsideRoomVolume = 0.1f;

    [SerializeField] private DiegeticTextController textController;

    public override void Interact()
    {
        if (!EyeController.Instance.IsEyeOpen || !FlowManager.Instance.InteractionOn || OutsideViewController.IsVisible) return;

        // An altered object can always be switched back, but only a togglable one can be switched
        // on by the player.
        if (bIsOn) SetAltered(false);
        else if (bIsTogglable) SetAltered(true);

        base.Interact();
    }

    public void SetAltered(bool altered)
    {
        bIsOn = altered;

        if (!bIsOn)
        {
            // If either sprite is assigned, sprites are swapped; a missing one leaves the renderer
            // with no sprite. With no sprites, a white or gray tint marks the state instead.
            if (normalSprite != null || alteredSprite != null) spRenderer.sprite = normalSprite;
            else spRenderer.color = Color.white;

            if (alteredAudio != null) AudioManager.Instance.StopSound(alteredAudio.name);

            if (textController != null) textController.StopDisplay();
        }
        else
        {
            if (normalSprite != null || alteredSprite != null) spRenderer.sprite = alteredSprite;
            else spRenderer.color = Color.gray;

            // Turning on starts no audio; the loop begins only when PlaySound is called.
            if (textController != null) textController.StartDisplay();
        }
    }

    public void SetText(string text)
    {
        if (textController == null) return;

        textController.SetText(text);
    }

    public void PlaySound()
    {
        if (bIsOn && alteredAudio != null) AudioManager.Instance.PlaySound(alteredAudio.name, true, outsideRoomVolume);
    }

    public override void EnterObjectRoom()
    {
        if (bIsOn)
        {
            // Unlike SetAltered, sprites are swapped here only when both are assigned; otherwise
            // the tint is used.
            if (normalSprite != null && alteredSprite != null) spRenderer.sprite = alteredSprite;
            else spRenderer.color = Color.gray;

            if (textController != null) textController.StartDisplay();
            if (alteredAudio != null) AudioManager.Instance.SetSourceVolume(alteredAudio.name, insideRoomVolume);
        }
        else
        {
            if (normalSprite != null && alteredSprite != null) spRenderer.sprite = normalSprite;
            else spRenderer.color = Color.white;

            if (alteredAudio != null) AudioManager.Instance.StopSound(alteredAudio.name);
            if (textController != null) textController.HideText();
        }
    }

    public override void ExitObjectRoom()
    {
        if (textController != null)
            textController.HideText();

        if (bIsOn && alteredAudio != null)
            AudioManager.Instance.SetSourceVolume(alteredAudio.name, outsideRoomVolume);
    }

    public override void SetSpriteNormal(Sprite sp)
    {
        normalSprite = sp;

        // The visible sprite changes only if the object is currently in the normal state;
        // otherwise the new sprite is just stored.
        if (!bIsOn && spRenderer != null) spRenderer.sprite = normalSprite;
    }

    public override void SetSpriteAltered(Sprite sp)
    {
        alteredSprite = sp;

        if (bIsOn && spRenderer != null) spRenderer.sprite = alteredSprite;
    }
}

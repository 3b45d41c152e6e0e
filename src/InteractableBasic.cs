/*
 * Adds nothing; inherits all behaviour from IInteractableObject unchanged.
 */
using UnityEngine;

public class InteractableBasic : IInteractableObject
{
}

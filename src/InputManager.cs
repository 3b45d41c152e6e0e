/*
 * Turns the first touch into interactions each frame. The touch point is cast as a 2D ray through
 * the main camera, the hit object's IInteractableObject is looked up, and a None/Hover state with
 * the remembered target decides which callback fires. A touch ending over an object selects it.
 * Otherwise an object reached while nothing is hovered gets OnItemEnterHover, and OnItemExitHover
 * fires once the ray hits nothing.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private static InputManager instance;

    public static InputManager Instance
    {
        get { return instance; }
        private set { }
    }

    private IInteractableObject targetObj;
    private TargetObjState objState;
    private enum TargetObjState { None, Hover }

    void Awake()
    {
        if (instance != null) Destroy(this);
        else instance = this;

        objState = TargetObjState.None;
    }
    void Update()
    {
        IInteractableObject mouseOverObject = null;
        // With no touch this stays at screen point (0,0), so the ray is still cast from the
        // bottom-left corner.
        Vector3 mousePos = new Vector3();
        bool bInputHappening = false;

        // Get input
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            mousePos = touch.position;
            bInputHappening = (touch.phase == TouchPhase.Ended);
        }

        // Raycast
        Ray mouseRay = Camera.main.ScreenPointToRay(mousePos);

        RaycastHit2D hit = Physics2D.Raycast(new Vector2(mouseRay.origin.x, mouseRay.origin.y), new Vector2(mouseRay.direction.x, mouseRay.direction.y));
        if (hit)
        {
            mouseOverObject = hit.transform.gameObject.GetComponent<IInteractableObject>();
        }

        if (!mouseOverObject && objState == TargetObjState.Hover)
        {
            targetObj.OnItemExitHover();
            objState = TargetObjState.None;
            targetObj = null;
        }

        if (mouseOverObject)
        {
            if (bInputHappening)
            {
                mouseOverObject.OnItemSelect();
                targetObj = mouseOverObject;
                objState = TargetObjState.Hover;
            }
            else
            {
                // While already hovering, an object reached directly gets no enter call and the
                // previous target gets no exit call.
                if (objState == TargetObjState.None)
                {
                    mouseOverObject.OnItemEnterHover();
                    targetObj = mouseOverObject;
                    objState = TargetObjState.Hover;
                }
            }
        }
    }
}

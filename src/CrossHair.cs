/*
 * Each physics step, a ray is cast from the main camera through a fixed screen point, and the
 * result drives the crosshair's colour and which action buttons are visible. Before each cast the
 * reach is written onto the controller's rightHandRange. What counts as a target depends on
 * whether the hand tied to this crosshair is holding something. The last hit is kept in a field,
 * and the button callbacks pass that stored hit to the controller or fridge opener, so they act on
 * the most recent cast.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossHair : MonoBehaviour {
    public bool               leftCrosshair;
    public bool               handOccupyStatus;
    public LayerMask          HittingMask;
    public Image              crossHair;
    public ChefController     controller;
    public Color              NormalClr;
    public Color              PickableClr;
    public Color              DropableClr;
    public Button             PickBtn;
    public Sprite             PickSpr;
    public Sprite             DropSpr;
    public GameObject         BrnrBtn;
    public GameObject         FridgeBtn;

    [Header("Internal Use")]
    public Camera             mainCam;
    public Image              PickBtnImg;
    /// <summary>
    /// Set once in Start to the integer screen centre, and used as the origin point for every cast.
    /// </summary>
    public Vector3            screenRaycastPosition;
    public FridgeOpener       fridgeOpener;

    [Header("Testing")]
    public Text               curAimmingObj;

    /// <summary>
    /// Only tints the debug ray drawn in the scene view; it has no effect on gameplay.
    /// </summary>
    Color                     drawRayColor;
    Ray                       ray;
    /// <summary>
    /// Shared between FixedUpdate, which writes it, and the button callbacks, which read it.
    /// </summary>
    RaycastHit                hit;
    string                    handName;

	void Start () {
        mainCam			= Camera.main;
        PickBtnImg		= PickBtn.GetComponent<Image>();
        drawRayColor	= new Color(1f, 0.922f, 0.016f, 1f); // Just for visual
        // Integer division truncates, so a 1081-pixel-wide screen gives x = 540. The
        // centre is computed once here, so later resolution changes are not followed.
        GetComponent<RectTransform>().position = new Vector3(Screen.width/2, Screen.height/2, 0);     //crosshair will be fixed in center of screen
        screenRaycastPosition = new Vector3(Screen.width/2, Screen.height/2, 0);
        // The hand name is the label shown in curAimmingObj whenever nothing actionable is aimed
        // at.
        if(leftCrosshair)
            handName = "Left Hand";
        else
            handName = "Pick Object";
	}
	void FixedUpdate()
    {
        //--Below is needed only to draw ray from player's hand toward crosshair
        Ray ray                 = mainCam.ScreenPointToRay(screenRaycastPosition);
        Vector3 direction       = mainCam.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2, 0)).direction;
        // The drawn length uses rightHandRange as left by the previous step, because the range is
        // updated only after this line.
        Debug.DrawRay(ray.origin, direction * controller.rightHandRange, drawRayColor);
        //--Above is needed only to draw ray from player's hand toward crosshair

        if (mainCam.transform.localEulerAngles.x > 55f)
            controller.rightHandRange = 2f;
        else
            controller.rightHandRange = 1.5f;
        // The reach follows the camera pitch checked just above: a pitch of 60 gives 2 units and a
        // pitch of 30 gives 1.5.
        if (Physics.Raycast(mainCam.ScreenPointToRay(screenRaycastPosition), out hit, controller.rightHandRange, HittingMask))
        {
            // A left crosshair checks the left hand's occupancy, and any other crosshair checks
            // the right hand's.
            if(leftCrosshair)
                handOccupyStatus = controller.leftHandOccupied;
            else
                handOccupyStatus = controller.rightHandOccupied;
            if (!handOccupyStatus)
            {
                // Each matching tag returns early and skips the reset below, so a button shown in
                // an earlier step stays visible while another tag's button is shown.
                switch (hit.collider.tag)
                {
                    case "Pickable":
                        crossHair.color = PickableClr;
                        drawRayColor    = PickableClr;
                        curAimmingObj.text = hit.collider.name;
                        PickBtn.gameObject.SetActive(true);
                        return;
                    case "Burner":
                        crossHair.color = PickableClr;
                        drawRayColor    = PickableClr;
                        curAimmingObj.text = hit.collider.name;
                        BrnrBtn.SetActive(true);
                        return;
                    case "Fridge":
                        crossHair.color = PickableClr;
                        drawRayColor    = PickableClr;
                        curAimmingObj.text = hit.collider.name;
                        FridgeBtn.SetActive(true);
                        return;
                }
                drawRayColor                = new Color(1f, 0.922f, 0.016f, 1f);
                crossHair.color             = NormalClr;
                curAimmingObj.text          = handName;
                PickBtn.gameObject.SetActive(false);
                BrnrBtn.SetActive(false);
                FridgeBtn.SetActive(false);
            }
            else
            {
                // While the hand is full, only a Dropable target is acted on, and the Burner and
                // Fridge buttons keep whatever state they had.
                if(hit.collider.CompareTag("Dropable"))
                {
                    crossHair.color             = DropableClr;
                    drawRayColor                = DropableClr;
                    curAimmingObj.text = "Dropable";
                    PickBtn.gameObject.SetActive(true);
                }
                else
                {
                    drawRayColor                = new Color(1f, 0.922f, 0.016f, 1f);
                    crossHair.color             = NormalClr;
                    curAimmingObj.text = handName;
                    PickBtn.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // On a miss every button is hidden and the colours return to normal.
            curAimmingObj.text          = handName;
            drawRayColor                = new Color(1f, 0.922f, 0.016f, 1f);
            crossHair.color             = NormalClr;
            PickBtn.gameObject.SetActive(false);
            BrnrBtn.SetActive(false);
            FridgeBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Assigned it in Inspector at PickBtn - User was Button
    /// </summary>
    public void PickBtnCall()
    {
        // The sprite is chosen after Pick runs, so it reflects the new state: a now-occupied right
        // hand gets PickSpr.
        controller.Pick(hit);
        if (controller.rightHandOccupied)
            PickBtnImg.sprite   = PickSpr;
        else
            PickBtnImg.sprite   = DropSpr;
    }
    /// <summary>
    /// Assigned it in Inspector at PickBtn - User was Button
    /// </summary>
    public void LeftPickBtnCall()
    {
        // Same flow as PickBtnCall, but it uses the left hand's pick and occupancy.
        controller.LeftPick(hit);
        if (controller.leftHandOccupied)
            PickBtnImg.sprite = PickSpr;
        else
            PickBtnImg.sprite = DropSpr;
    }
    /// <summary>
    /// Assigned is in Inspector - User was Button
    /// </summary>
    public void BrnrBtnCall()
    {
        // leftCrosshair is passed along so the controller can tell which hand triggered the burner
        // action.
        controller.Hearth(hit, leftCrosshair);
    }
    public void FridgeBtnCall()
    {
        // The fridge opener receives the same hand flag and the last stored hit.
        fridgeOpener.OpenOrClose(leftCrosshair, hit);
    }
}

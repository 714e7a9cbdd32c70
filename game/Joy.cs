/*
 * Rotates a tool transform to follow the left Ximmerse controller and turns its buttons into game
 * actions. Awake sets the singleton and starts the plugin before Start fetches the controller that
 * Update reads. In play or tutorial states a press either marks a prop under the mouse ray for
 * absorption or turns on the hero's operation and light until release. While paused, a press
 * restarts the game unless a wait is pending.
 */
using DG.Tweening;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;
using Ximmerse.InputSystem;

public class Joy : MonoBehaviour
{
    public Transform IceAxe;
    public static Joy joy;
    public static ControllerInput leftController;

    void Awake()
    {
        joy = this;
        XDevicePlugin.Init();
    }

    void Start ()
    {
        leftController = ControllerInputManager.instance.GetControllerInput("LeftController");
    }
	
	void Update () {
        IceAxe.localEulerAngles = leftController.GetRotation().eulerAngles;
        if (leftController.GetButton(ControllerRawButton.Start))
        {
            leftController.Recenter();
        }
        if (GameManager.gameStante == GameStante.START|| GameManager.gameStante == GameStante.TEACH)
        {
            if (leftController.GetButtonDown(ControllerRawButton.LeftThumb) || leftController.GetButtonDown(ControllerRawButton.LeftTrigger))
            {

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // Props are only absorbed outside the tutorial; in TEACH state every press falls
                // through to the hero.
                if (Physics.Raycast(ray, out hit, 100f, LayerMask.GetMask("prop")) && hit.collider != null && GameManager.gameStante != GameStante.TEACH)
                {
                    hit.collider.GetComponent<Prop>().isAbsorb = true;
                    // Returning skips the rest of this frame, so absorbing a prop never switches
                    // on the hero's light.
                    return;
                }
                Hero.operation = true;
                Hero.hero.light.SetActive(true);

            }
            if (leftController.GetButtonUp(ControllerRawButton.LeftThumb) || leftController.GetButtonUp(ControllerRawButton.LeftTrigger))
            {
                Hero.operation = false;
                Hero.hero.light.SetActive(false);
            }
        }
        //暂停界面
        if (GameManager.gameStante == GameStante.PAUSE)
        {
            if (!GameManager.Instance.iSwaitTime)
            {
                if (leftController.GetButtonDown(ControllerRawButton.LeftThumb) || leftController.GetButtonDown(ControllerRawButton.LeftTrigger))
                {
                    GameManager.Instance.StartGame();
                }
            }
        }
    }
}

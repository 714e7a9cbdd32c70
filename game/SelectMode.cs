/*
 * Drives the game-over menu of three images. While the game state is OVER, up and down input moves
 * a highlight through them with wrap-around, and confirm runs the action bound to the highlighted
 * one. SelectUI is the single place that changes the highlight and rebinds Action. Start selects
 * the middle entry, so Action is set before any confirm.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SelectMode : MonoBehaviour
{
    #region 输入方法区域
    //结束UI
    public Image UIRevive;
    public Image UIRes;
    public Image UIEnd;
    private Image CurrentUI;
    //输入执行方法
    public System.Action Action;
    /// <summary>
    /// UI集合
    /// </summary>
    private List<Image> _btn;

    #endregion
    // Use this for initialization
    void Start()
    {
        _btn = new List<Image>() { UIRevive, UIRes, UIEnd };
        SelectUI(UIRes);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameStante!=GameStante.OVER)
        {
            return;
        }
        if (Joy.leftController.GetButtonDown(Ximmerse.InputSystem.ControllerRawButton.DpadUp) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            // Moving up from index 0 wraps to the last entry, and the down branch below wraps the
            // last entry back to index 0.
            if (_btn.IndexOf(CurrentUI) - 1 < 0)
            {
                SelectUI(_btn[_btn.Count - 1]);
            }
            else
            {
                SelectUI(_btn[_btn.IndexOf(CurrentUI) - 1]);
            }
        }
        if (Joy.leftController.GetButtonDown(Ximmerse.InputSystem.ControllerRawButton.DpadDown) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (_btn.IndexOf(CurrentUI) + 1 == _btn.Count)
            {
                SelectUI(_btn[0]);

            }
            else
            {
                SelectUI(_btn[_btn.IndexOf(CurrentUI) + 1]);
            }
        }
        if (Joy.leftController.GetButtonDown(Ximmerse.InputSystem.ControllerRawButton.LeftThumb) || Input.GetKeyDown(KeyCode.Return))
        {
            Action();
        }
    }
    /// <summary>
    /// 选择选项
    /// </summary>
    /// <param name="ui"></param>
    public void SelectUI(Image ui)
    {
        if (CurrentUI != null)
        {
            CurrentUI.color = Color.gray;
        }
        ui.color = Color.white;
        CurrentUI = ui;
        // Position in _btn picks the action: 0 revives, 1 calls ResGame, 2 quits. An image outside
        // the list is highlighted but leaves the previous Action in place.
        switch (_btn.IndexOf(CurrentUI))
        {
            case 0:
                Action = GameManager.Revive;
                break;
            case 1:
                Action = GameManager.ResGame;
                break;
            case 2:
                Action = Application.Quit;
                break;
            default:
                break;
        }

    }

}

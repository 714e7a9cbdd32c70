/*
 * Runs the player character: its hit points, gold, distance run, a timed shield, a gradual speed
 * boost, revival, hit reactions and blinking of struck obstacles. Awake stores the animator,
 * transform and this instance in static fields, so other scripts can reach the hero without a
 * reference, and it must run before Distance or the static helpers are used. FixedUpdate refreshes
 * the HUD each physics step and ends the shield once its three seconds are used up. Several
 * methods are coroutines that set animator flags and GameManager's game state around timed waits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;

public class Hero : MonoBehaviour
{

    public static Animator animator;
    public GameObject light;
    public static bool Defend=false;
    static Transform tran;
    public static bool operation = false;
    public static Hero hero;
    public float speed=1;
    #region 角色数值
    static int hp = 5;
    public static int HP { get { return hp; } set { hp = value; } }
    static int gold;
    public static Transform LookPos;
    public static int Gold { get { return gold; } set { gold = value; } }
    public static GameObject Shield;
    public Image time_ui;
    public Text distanceTxt;
    public static float dTime;
    public Text goldTxt;
    public Slider hpSlider;
    /// <summary>
    /// The z position is cut to a whole number, so a z of 12.9 shows as 12 M.
    /// </summary>
    public static float Distance{ get{ return (int)tran.position.z; } }
    #endregion

    void Awake()
    {

        animator = GetComponent<Animator>();
        tran = transform;
        hero = this;
        Shield = transform.Find("Shield").gameObject;
        LookPos = transform.Find("LookPos_candy");

    }
    public void FixedUpdate()
    {
        #region 测试
        hpSlider.value = HP;
        distanceTxt.text = Distance+" M";
        goldTxt.text = gold+"";
        #endregion
        if (Defend)
        {
            
            // The bar runs from about 1 down to 0 over three seconds after dTime, and 1.5 seconds
            // in it reads 0.333 * 1.5 ≈ 0.5. Image.fillAmount is clamped to 0–1, so after three
            // seconds it settles at exactly 0 and the equality check below succeeds.
            time_ui.fillAmount = 0.333f * (3 - (Time.time - dTime));

            if (time_ui.fillAmount == 0)
            {
                Defend = false;
                Shield.SetActive(false);
            }
        }
    }

    public float time = 0;

    public IEnumerator PdUP()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // The counter goes up by one each second and is set back to 0 after each boost, so a
            // boost comes every 30 seconds.
            time++;
            if (time == 30)
            {
                Debug.Log("30秒加速");
                // Speed is raised only while heroSpeed is below 30. Otherwise the loop ends, and
                // no later boost happens from this coroutine.
                if (MoveListener.Instance.heroSpeed < 30)
                {
                    // With speed 1, each boost adds 0.4 to the shared heroSpeed.
                    MoveListener.Instance.heroSpeed += hero.speed * 0.4f;
                }
                else
                {
                    break;
                }
                time = 0;
            }
        }
    }

    public void Revive(string z)
    {
        GameManager.clearing.SetActive(false);
        //动画 开始跑，无敌等等参数还原
        God();
        Hero.HP = 5;
        StartCoroutine(PdUP());


        animator.SetBool("Lose", false);
        animator.SetBool("Run", true);
        GameManager.gameStante = GameStante.START;
        GameManager.bgm.Play();
        GameManager.Instance.isRevive = true;

    }

    public void God()
    {
        Defend = true;
        dTime=Time.time;
        Shield.SetActive(true);     
    }
    /// <summary>
    /// 重落地抬东西枚举
    /// </summary>
    /// <param name="objName">障碍物name</param>
    /// <returns></returns>
    public IEnumerator Mamage(string objName)
    {

        // The MAMAGE state is held until the reaction animation's wait ends. Any other name skips
        // the switch, and the state returns to START at once.
        GameManager.gameStante = GameStante.MAMAGE;
        switch (objName)
        {
            case "hamper1":
                animator.SetBool("Mamage", true);
                GameManager.PlayVoice("碰撞1");
                // The wait lasts as long as the animator state playing on layer 0 at this moment.
                yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
                animator.SetBool("Mamage", false);
                break;
            case "hamper2":
                animator.SetBool("Mamage", true);
                GameManager.PlayVoice("碰撞1");
                yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
                animator.SetBool("Mamage", false);
                break;
            case "hamper3":
                animator.SetBool("Trip", true);
                GameManager.PlayVoice("碰撞3");
                yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
                animator.SetBool("Trip", false);
                break;

        }
        GameManager.gameStante = GameStante.START;
    }


    public IEnumerator DestroyObstacle(MeshRenderer mr)
    {
        // Five cycles: the mesh is hidden for 0.5 seconds and then shown again, so it blinks for
        // about 2.5 seconds.
        for (int i = 0; i < 5;i++)
        {
            mr.enabled = false;
            yield return new WaitForSeconds(0.5f);
            mr.enabled = true;
        } 
        // After blinking, the obstacle is handed to its Hamper recycler, and its collider is
        // switched back on.
        StartCoroutine(mr.GetComponent<Hamper>().AutoRecycle(0));
        mr.GetComponent<Collider>().enabled = true;
    }

}

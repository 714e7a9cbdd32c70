/*
 * Polls keyboard and mouse each frame. It marks props for absorbing, ends the tutorial once its
 * prop is gone, and hands control to the hero.
 */
using UnityEngine;

public class UserInput : MonoBehaviour
{
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Return marks every prop on the prop layer around a point 4 units above and 17 units
            // ahead of the hero.
            Transform[] props = MoveListener.Instance.ScopeTarget(new Vector3(0, Hero.hero.transform.position.y + 4, Hero.hero.transform.position.z + 17), LayerMask.GetMask("prop"));
            foreach (Transform item in props)
            {
                item.GetComponent<Prop>().isAbsorb = true;
            }
        }
        // This check runs before the click check, so a click in the frame the tutorial ends is
        // handled as START.
        if (GameManager.gameStante == GameStante.TEACH && MoveListener.currentProp == null)
        {
            GameManager.gameStante = GameStante.START;
            Hero.animator.speed = 1;
            foreach (Transform child in GameManager.guideUI.transform)
            {
                child.gameObject.SetActive(false);
            }
            GameManager.guideUI.SetActive(false);
            GameManager.isGuide = false;
        }
        if (Input.GetMouseButtonDown(0))
        {


            if (GameManager.gameStante == GameStante.START || GameManager.gameStante == GameStante.TEACH)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100, LayerMask.GetMask("prop")))
                {
                    // During TEACH a hit prop is not absorbed and falls through to granting
                    // control, just as a miss does.
                    if (hit.collider != null && GameManager.gameStante != GameStante.TEACH)
                    {
                        hit.collider.GetComponent<Prop>().isAbsorb = true;
                        return;
                    }
                }
                //开启操作权
                Hero.operation = true;
                Hero.hero.light.SetActive(true);
            }

            
        }

    }
}

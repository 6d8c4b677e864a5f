/*
 * Shows a cooldown fill on the curve-attack button. A curve attack starts filling only when no
 * fill is already running, because canButtonAnimate blocks restarts. The fill runs from 0 to 1
 * over curveFireRate plus one frame plus 0.5 s; for example, 1 + 0.02 + 0.5 gives 1.52 s.
 * Afterwards the background hides again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurveAttackFillUI : MonoBehaviour
{
    [SerializeField] private Image fillImage;
    [SerializeField] private Image backGround;
    bool canButtonAnimate = true;
    float curveFireRate;
    float curveAttackCollideTime;
    float CollideDuration;

    Weapon weaponObj;
    bool hookFirstTime;
    private void Awake()
    {
        backGround.enabled = false;
    }

    void CheckToFillCurveButton(Weapon.AttackType attackType)
    {
        if (attackType != Weapon.AttackType.CurveAttack || canButtonAnimate == false)
        {
            return;
        }
        canButtonAnimate = false;
        backGround.enabled = true;
        
        fillImage.fillAmount = 0;

        float duration = curveFireRate + Time.deltaTime + 0.5f;
        StartCoroutine(FillingCurveImg(duration));
    }

    IEnumerator FillingCurveImg(float duration)
    {
        float time = 0;
        while (fillImage.fillAmount < 1)
        {
            // Dividing by at least Mathf.Epsilon avoids a zero divisor; the loop ends once
            // fillAmount reaches 1.
            fillImage.fillAmount = time / Mathf.Max(duration, Mathf.Epsilon);
            time = time + Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        canButtonAnimate = true;
        backGround.enabled = false;
    }

}

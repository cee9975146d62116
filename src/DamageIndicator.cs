/*
 * Sets the alpha of a gray image from hits reported by the HS on the same object. HS reaches
 * OnDamaged through SendMessageUpwards, and Update eases the shown alpha toward the target.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Менеджер имитации повреждений персонажа при получении урона
/// </summary>
public class DamageIndicator : MonoBehaviour
{
    public HS hS;
    public Image bloodEffect;

    private float bloodEffectValue;
    private float bloodEffectValueLerped;
    public float smoothLerp = 3f;

    void Start()
    {
        hS = GetComponent<HS>();
    }
    private void Update()
    {
        // Fades the target by 1 per second, but only while hp is above 20, so the overlay holds at
        // low health.
        if (bloodEffectValue > 0f && hS.hp>20) {            
            bloodEffectValue -= Time.deltaTime;
        }

        bloodEffectValueLerped = Mathf.Lerp(bloodEffectValueLerped, bloodEffectValue, Time.deltaTime * smoothLerp);
        bloodEffect.color = new Color(.7f, .7f, .7f, bloodEffectValueLerped);
    }

    private void OnDamaged()
    {
        // Three quick hits give 0.4, 0.8 and then 1.0 after the cap.
        bloodEffectValue += 0.4f;
        if (bloodEffectValue > 1f) bloodEffectValue = 1f;
    }
}

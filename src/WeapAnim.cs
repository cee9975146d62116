/*
 * Offsets the weapon holder from its starting local position: it eases down by hideDepth while
 * Hide is set and back when it is cleared, and moves back by any kick, which decays toward zero.
 */
using UnityEngine;

/// <summary>
/// Анимация оружия: скрытие и отдача
/// </summary>
public class WeapAnim : MonoBehaviour
{
    public bool Hide;
    public float hideDepth = 0.6f;
    public float smooth = 10f;

    private Vector3 startPos;
    private float hideValue;
    private float kick;

    private void Start()
    {
        startPos = transform.localPosition;
    }

    private void Update()
    {
        // Closes Time.deltaTime × smooth of the gap each frame, e.g. 0.02 × 10 = 20% per frame.
        hideValue = Mathf.Lerp(hideValue, Hide ? hideDepth : 0f, Time.deltaTime * smooth);
        kick = Mathf.Lerp(kick, 0f, Time.deltaTime * smooth);
        transform.localPosition = startPos + new Vector3(0f, -hideValue, -kick);
    }

    public void OnShot(float kickBack)
    {
        kick += kickBack;
    }
}

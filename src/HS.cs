/*
 * Tracks health from 0 to 100. It takes damage, heals from medkits and, when regen is on, heals
 * one point at a time after a delay. It announces OnDamaged, OnRegen and OnDead to this object and
 * its parents through SendMessageUpwards.
 */
using UnityEngine;

/// <summary>
/// Менеджер здоровья с возможностью регенерации
/// </summary>
public class HS : MonoBehaviour
{
    private bool dead;
    public float hp = 100f;
    public bool regen;
    public float regenDelay = 10f; // Задержка перед регенерацией
    public float regenSpeed = 3f;   // Скорость регенерации

    private float regenTimer;       // Таймер регенерации

    private void Update()
    {
        if (regen && !dead)
        {
            // After a hit, regenTimer starts at regenDelay and counts down in seconds. Below zero
            // it keeps falling at regenSpeed per second until it reaches -2, then one hp is added
            // and the timer resets. With regenSpeed 3, each point takes about 0.67 s.
            if (regenTimer > 0)
            {
                regenTimer -= Time.deltaTime;
            }
            else if (hp < 100f)
            {
                if (regenTimer > -2)
                {
                    regenTimer -= (Time.deltaTime * regenSpeed);
                }
                else
                {
                    regenTimer = 0;
                    hp ++;
                    gameObject.SendMessageUpwards("OnRegen", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Получить урон
    /// </summary>
    /// <param name="dmg">Сколько забрать hp</param>
    /// <param name="head">Хэдшот</param>
    public void GiveDamage(float dmg, bool head = false)
    {
        if (dead) return;

        hp -= dmg;
        // Any value under 1 counts as death, for example 0.5 left. Once dead is set, further
        // damage, regen and medkits are all refused.
        if (hp < 1f)
        {
            dead = true;
            hp = 0;
            Dead(head);
        }
        regenTimer = regenDelay;
        gameObject.SendMessageUpwards("OnDamaged", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Добавить здоровья(макс. 100)
    /// </summary>
    /// <param name="add">Сколько добавить</param>
    /// <returns>True - использована, False - не удалось применить</returns>
    public bool ApplyMedkit(float add)
    {
        if (hp >=100 || dead) return false;
        // For example, hp 90 plus a medkit of 15 gives 100, not 105.
        hp = Mathf.Clamp(hp + add, 1, 100);
        gameObject.SendMessageUpwards("OnRegen", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    private void Dead(bool head)
    {
        gameObject.SendMessageUpwards("OnDead", head, SendMessageOptions.DontRequireReceiver);
    }
}

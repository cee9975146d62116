/*
 * Shows one HUD line per weapon slot as its name plus ammo text, e.g. "> Pistol " followed by the
 * ammo, with "> " only on the selected slot. Slots run 0 to 2, matching the three-entry ammo
 * array.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Список оружия в HUD
/// </summary>
public class GunListUI : MonoBehaviour
{
    public Text[] guns;
    public string[] names;

    private string[] ammo = new string[3];
    private int selected;

    public void Active(int slot)
    {
        guns[slot].gameObject.SetActive(true);
        Draw(slot);
    }

    /// <summary>
    /// Redraws both the old and the new slot, so the marker moves instead of being copied.
    /// </summary>
    public void Select(int slot)
    {
        int old = selected;
        selected = slot;
        Draw(old);
        Draw(slot);
    }

    public void Setammo(int slot, string text)
    {
        ammo[slot] = text;
        Draw(slot);
    }

    private void Draw(int slot)
    {
        guns[slot].text = (slot == selected ? "> " : "") + names[slot] + " " + ammo[slot];
    }
}

/*
 * An asset holding a weapon's name, id, stats, sprite and prefab, created from the
 * ScriptableObjects/Weapon menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "ScriptableObjects/Weapon")]
public class WeaponsScriptableObjects : ScriptableObject
{
    public string WeaponName;
    public int IdWeapon;
    public int AttackBase;
    public Sprite WeaponSprite;
    public int Durability;
    public GameObject Weapon;
}

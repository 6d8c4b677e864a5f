/*
 * Holds a reference to a weapon object and has no behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class Collectable : MonoBehaviour
{
  public  GameObject weapontype;
  
}

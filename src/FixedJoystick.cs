/*
 * Joystick that adds nothing to the base Joystick behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
   
}

/*
 * Player states Idle, Run and Jump; Idle is value 0, the default.
 */
using UnityEngine;

public enum PlayerState
{
   Idle,
    Run,
    Jump
}

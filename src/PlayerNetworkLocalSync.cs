using UnityEngine;

/// <summary>
/// Marks the root of the local player's object in a Nakama match; its Character and
/// InputController sit among its children.
/// </summary>
public class PlayerNetworkLocalSync : MonoBehaviour
{
}

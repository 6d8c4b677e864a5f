/*
 * Empty MonoBehaviour: it declares no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CustomMenu : MonoBehaviour
{

}

/*
 * Each physics step pushes a Rigidbody across the XZ plane by the joystick's axes, scaled by speed
 * and the fixed timestep.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour
{

    public float speed;
    public VariableJoystick variableJoystick;
    public Rigidbody rb;

    public void FixedUpdate()
    {
        Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
      
        rb.AddForce(direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}

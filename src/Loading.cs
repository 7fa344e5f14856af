/*
 * Spins the object by speed degrees per physics step, so the rate follows the fixed timestep
 * rather than the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public float speed = 5;

    void FixedUpdate()
    {
        this.transform.Rotate(Vector3.back, speed);
    }
}

/*
 * Moves the object around its parent's XZ plane in a widening circle: the angle grows by speed
 * radians per second, and the radius grows by deltaRadius/100 each frame.
 */
using UnityEngine;

public class SpiralMovement : MonoBehaviour
{
    float timeCounter = 0;

    public float speed = 1;

    public float radius = 1;

    public float deltaRadius = 0.05f;

    Vector3 newPos;

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        timeCounter += Time.deltaTime * speed;
        float x = Mathf.Cos(timeCounter);
        float y = Mathf.Sin(timeCounter);
        radius += deltaRadius/100;
        newPos = new Vector3(x, 0, y) * radius;

        transform.localPosition = newPos;
    }
}

using UnityEngine;

/// <summary>
/// On every planet object: grows it in when it appears and restores its scale when it goes back to
/// its pool.
/// </summary>
public class PlanetEntity : MonoBehaviour
{
    float size;

    void Awake()
    {
        size = transform.localScale.x;
    }

    public void ScaleUp()
    {
        transform.localScale = Vector3.zero;
        new GoTween(transform, GameManager.instance.scaleUpTime, new GoTweenConfig().scale(size)).play();
    }

    public void ResetScale()
    {
        transform.localScale = Vector3.one * size;
    }
}

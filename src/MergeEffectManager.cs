using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the effect of a merge; its pools are ordered as planetPools are: 2 first.
/// </summary>
public class MergeEffectManager : MonoBehaviour
{
    public static MergeEffectManager instance;
    public EZObjectPools.EZObjectPool[] effectPools;
    public float effectTime = 1f;

    void Awake()
    {
        instance = this;
    }

    public void Play(int value, Vector3 position)
    {
        GameObject effect;
        if (effectPools[(int)Mathf.Log(value, 2) - 1].TryGetNextObject(position, Quaternion.identity, out effect))
            StartCoroutine(Hide(effect));
    }

    IEnumerator Hide(GameObject effect)
    {
        yield return new WaitForSeconds(effectTime);
        effect.SetActive(false);
    }
}

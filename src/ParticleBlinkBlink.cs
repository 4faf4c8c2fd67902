/*
 * Every frame, stops particle emission while loadingIAP is active and emits at rate 3 otherwise.
 */
using UnityEngine;

public class ParticleBlinkBlink : MonoBehaviour
{
    public GameObject loadingIAP;

    ParticleSystem ps;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if(loadingIAP.activeSelf)
        {
            ps.emissionRate = 0;
        }
        else
        {
            ps.emissionRate = 3;
        }
    }
}

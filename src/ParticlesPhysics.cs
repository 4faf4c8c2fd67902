/*
 * Plays a burst effect each time the object is enabled. Free pooled objects are laid out over a
 * square of side 2 * radius centred here, pushed with random forces, and frozen as kinematic after
 * time seconds. Disabling cancels the pending freeze and returns the objects to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlesPhysics : MonoBehaviour
{
    public GameObject wzor;

    public ObjectPool partPool;
    public int ile;
    public float force;
    public float time;
    public float radius;

    void Awake()
    {
        partPool = new ObjectPool(wzor, ile, false);
    }

    void OnEnable()
    {
        AudioController.instance.Play("dead", 1, 1);

        Rect rect = new Rect(transform.position.x - radius, transform.position.y - radius, 2 * radius, 2 * radius);
        List<GameObject> list = partPool.GetAllFreeObjects();
        rect.DistributeGrid(list, 10, 10, 0.02f, false);

        foreach(GameObject go in list)
        {
            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            // The x force is drawn from -force to force and the y force from 0 to 2 * force, so
            // for a positive force the push has no downward part.
            rb.AddForce(new Vector2(UnityEngine.Random.Range(-force, force), UnityEngine.Random.Range(0f, 2f * force)));
            rb.isKinematic = false;
        }

        Invoke("Pause", time);
    }

    public void Pause()
    {
        foreach(GameObject go in partPool.activeObjects)
        {
            go.GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }

    void OnDisable()
    {
        CancelInvoke();

        if(partPool != null)
        {
            partPool.ReturnAllObjects();
        }
    }
}

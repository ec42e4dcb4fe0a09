// Stand-in for the standard SmoothLookAt script: each frame it turns its transform a little toward target.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    const float damping = 6f;

    void Update()
    {
        if (target)
        {
            Quaternion look = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * damping);
        }
    }
}

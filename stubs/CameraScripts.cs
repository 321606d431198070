// Stand-ins for Unity's standard camera scripts SmoothFollow and SmoothLookAt.
using UnityEngine;

/// <summary>Follows the target from behind and above, easing to its height.</summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10;
    public float height = 5;
    public float heightDamping = 2;

    void LateUpdate()
    {
        if (target == null) return;
        var at = target.position;
        transform.position = new Vector3(at.x, Mathf.Lerp(transform.position.y, at.y + height, heightDamping * Time.deltaTime), at.z - distance);
    }
}

/// <summary>Turns the camera about y toward the target, faster with more damping.</summary>
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6;

    void LateUpdate()
    {
        if (target == null) return;
        var to = target.position - transform.position;
        float yaw = (float)(System.Math.Atan2(to.x, to.z) * 180 / System.Math.PI);
        var euler = transform.eulerAngles;
        euler.y = Mathf.LerpAngle(euler.y, yaw, Time.deltaTime * damping);
        transform.eulerAngles = euler;
    }
}

/*
 * While another collider stays in this trigger, records the vector from that collider to this
 * object, a yaw derived from it, and the height difference.
 */
using UnityEngine;

public class aaabbbccc : MonoBehaviour {

    Ray ray;
    RaycastHit hit;

    public Vector3 dir;
    public float height;
    public float yAngle;

    void OnTriggerStay(Collider other)
    {
        ray = new Ray(transform.position, transform.position - other.transform.position);
        Debug.DrawLine(ray.origin, other.transform.position);
        Debug.DrawLine(ray.origin, ray.origin + (transform.forward * 50.0f), Color.magenta);

        dir = transform.position - other.transform.position;
        // Example: the other collider at +1 x, +1 z relative gives atan(1) = 45. At -1 x, +1 z, it
        // gives -45 + 360 = 315.
        yAngle = Mathf.Atan(dir.x / dir.z) * Mathf.Rad2Deg;

        if(dir.z > 0.0f)
        {
            yAngle += 180.0f;
        }else if(dir.x > 0.0f)
        {
            yAngle += 360.0f;
        }

        height = transform.position.y - other.transform.position.y;


    }
}

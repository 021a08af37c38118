using UnityEngine;
using System.Collections;

/// <summary>
/// Moves this transform to a PointForMover at speed units per second; when asked to keep moving it
/// goes on to a random approachable point of each point it reaches.
/// </summary>
public class PointBasedMover : MonoBehaviour
{
    public float speed = 1f;

    Coroutine move_r;

    public void moveToPont(PointForMover point, bool keepMoving)
    {
        stopMoving();
        move_r = StartCoroutine(move_c(point, keepMoving));
    }

    public void stopMoving()
    {
        if (move_r != null)
        {
            StopCoroutine(move_r);
            move_r = null;
        }
    }

    IEnumerator move_c(PointForMover point, bool keepMoving)
    {
        while (true)
        {
            Vector3 ip = transform.position;
            Vector3 fp = point.transform.position;

            // Steps of 0.02 s, at least one; the last step lands on the point.
            float l = Vector3.Distance(ip, fp) / (speed * 0.02f);
            int i = 0;

            do
            {
                i++;
                transform.position = Vector3.Lerp(ip, fp, i / l);
                yield return new WaitForSeconds(0.02f);
            } while (i < l);

            if (!keepMoving)
            {
                break;
            }

            point = point.approachablePoints[Random.Range(0, point.approachablePoints.Count)];
        }

        move_r = null;
    }
}

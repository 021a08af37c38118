using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A waypoint; approachablePoints are the points a mover may go to next from here.
/// </summary>
public class PointForMover : MonoBehaviour
{
    public List<PointForMover> approachablePoints = new List<PointForMover>();
}

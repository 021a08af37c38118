/*
 * Holds only serialized inspector data: two fields of a three-value enum, and an array of wrapper
 * objects that each hold a Transform array, since Unity cannot serialize a jagged array directly.
 */
using UnityEngine;

public class EditorElements : MonoBehaviour
{
    public enum eenum
    {
        aa,
        bb,
        cc
    }

    public eenum eeenum;

    public eenum eeenumMask;

    [System.Serializable]
    public class transformArray
    {
        public Transform[] transforms;
    }

    public transformArray[] transformProperties;
}

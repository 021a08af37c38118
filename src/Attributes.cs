/*
 * A serializable bag of loosely typed values, one of each kind plus arrays, passed as the argument
 * to AttrsUnityEvent listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class Attributes
{
    public int intValue;
    public float floatValue;
    public string stringValue;
    public GameObject gameObjectRef;
    public int[] intsArray;
    public float[] floatsArray;
    public string[] stringsArray;
    public GameObject[] gameObjectsArray;
}

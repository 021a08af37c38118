/*
 * Holds a list of objects that the constructor creates empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListLayout {

    public List<object> lst;

    public ListLayout(object type)
    {
        lst = new List<object>();
    }
	
}

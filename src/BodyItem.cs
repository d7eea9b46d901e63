/*
 * Serializable container holding a list of GameObject arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class BodyItem
{
    public List<GameObject[]> itemList;
}

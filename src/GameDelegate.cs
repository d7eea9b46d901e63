/*
 * Delegate signatures for callbacks taking one int, or nothing, and returning nothing.
 */
using UnityEngine;

public delegate void VoidInt(int num);
public delegate void Void_Void();

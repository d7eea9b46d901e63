/*
 * Reads DataManager.Instance once in Awake and discards the value, so the access happens at scene
 * start.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    void Awake()
    {
        DataManager dataManager = DataManager.Instance;
    }
}

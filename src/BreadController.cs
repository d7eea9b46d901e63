/*
 * Component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;

public class BreadController : MonoBehaviour
{
    //Start
    void Start()
    {
    }

    void Update()
    {
       
    }
}

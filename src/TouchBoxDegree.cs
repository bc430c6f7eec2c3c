/*
 * Holds a UIGame reference on an object that receives press messages.
 */
using UnityEngine;

public class TouchBoxDegree : MonoBehaviour 
{
    public UIGame cmpUIGame;
    
    void OnPress(bool isPressed)
    {
    }
}

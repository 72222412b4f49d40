/*
 * Game screen with no setup of its own beyond the base screen.
 */
using UnityEngine;

public class UIGame : UIBaseScreen
{
    protected override void OnAwake() 
    {     
        
    }
}

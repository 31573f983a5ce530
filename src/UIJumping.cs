/*
 * Attaches to a UI object with empty Start and Update callbacks, so it has no effect at run time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIJumping : MonoBehaviour
{
    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}

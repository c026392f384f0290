/*
 * On wake, disables each listed script when the old-device flag is set, then always disables
 * itself.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using UnityEngine;

public class DisableScriptIfOldDevice : MonoBehaviour
{
    [SerializeField] private GlobalBool isOldDevice;
    
    [SerializeField] private List<MonoBehaviour> scripts;

    void Awake()
    {
        if (isOldDevice.value)
        {
            foreach (var script in scripts)
            {
                // Empty or destroyed entries are skipped.
                if(script != null)
                {
                    script.enabled = false;
                }
            }
        }
        
        enabled = false;
    }
}

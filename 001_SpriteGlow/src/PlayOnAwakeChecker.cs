/*
 * After each level load, logs a warning for every particle system with playOnAwake set that
 * FindObjectsOfType finds. Each warning names the system by its full hierarchy path, from the root
 * down.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayOnAwakeChecker : MonoBehaviour
{
    private void Update()
    {

    }

    private void OnLevelWasLoaded(int level)
    {
        if (!enabled)
        {
            return;
        }

        List<ParticleSystem> systems = GetAllParticleSystems();

        foreach (ParticleSystem system in systems)
        {
            if (system.playOnAwake)
            {
                GameObject go = system.gameObject;
                List<string> gos = new List<string>();

                // Collects names from the particle object upward until it reaches an object with
                // no parent.
                while (go != null)
                {
                    gos.Add(go.name);

                    if (go.transform.parent == null)
                    {
                        go = null;
                        break;
                    }
                    else
                    {
                        go = go.transform.parent.gameObject;
                    }
                }

                string chain = string.Empty;
                // For example, Spark under Torch under Room gives the list [Spark, Torch, Room],
                // and popping from the end builds " > Room > Torch > Spark".
                while (gos.Count > 0)
                {
                    chain += " > " + gos[gos.Count - 1];
                    gos.RemoveAt(gos.Count - 1);
                }

                WELRENIX.Debugger.LogFormat(WELRENIX.Debugger.Severity.WARNING, "PLAYONAWAKE{0}", chain);
            }
        }
    }
    
    private List<ParticleSystem> GetAllParticleSystems()
    {
        // FindObjectsOfType returns only active objects, so systems on inactive GameObjects are
        // not checked.
        return FindObjectsOfType<ParticleSystem>().ToList();
    }
}

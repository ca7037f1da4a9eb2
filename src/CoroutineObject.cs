/*
 * Runs routines on one GameObject created on first use and counts, per key, the routines started
 * under that key that have not reached their end, so a caller can poll GetParallelCoroutine until
 * a group finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Runs routines on one shared MonoBehaviour and counts, by key, those still running.
public class CoroutineObject : MonoBehaviour
{
    private static CoroutineObject sInstance;
    private static Dictionary<string, int> sRunningByKey = new Dictionary<string, int>();

    public static void StartCoroutineInParallel(string pKey, IEnumerator pRoutine)
    {
        if (sInstance == null)
        {
            sInstance = new GameObject("CoroutineObject").AddComponent<CoroutineObject>();
        }
        sInstance.StartCoroutine(Run(pKey, pRoutine));
    }

    public static int GetParallelCoroutine(string pKey)
    {
        int lCount;
        sRunningByKey.TryGetValue(pKey, out lCount);
        return lCount;
    }

    private static IEnumerator Run(string pKey, IEnumerator pRoutine)
    {
        // The count rises when the wrapper takes its first step and falls only after the wrapped
        // routine's last one.
        sRunningByKey[pKey] = GetParallelCoroutine(pKey) + 1;
        while (pRoutine.MoveNext())
        {
            yield return pRoutine.Current;
        }
        sRunningByKey[pKey]--;
    }
}

/*
 * Cycles trends on a timer: after a wait, it picks a random trend and duration and hands the trend
 * to the photo manager and shared state, then clears it and picks a random wait. Exactly one of
 * the active and waiting flags is true at any time, and Update counts down the matching timer in
 * game time, freezing while the shared pause flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class TrendsManager : MonoBehaviour
{
    private Random rng = new Random();
    
    [Header("References")]
    [SerializeField] private List<ScriptableTrend> allTrends;
    [SerializeField] private PhotoManager photoManager;
    private ScriptableTrend activeTrend;


    /// <summary>
    /// Each activation picks one entry uniformly; with these defaults, 10, 20 or 25 seconds.
    /// </summary>
    [SerializeField] private float[] trendActiveTimes = {20f, 10f, 25f};
    [SerializeField] private float[] trendWaitTimes = {20f, 10f, 25f};
    private float trendActiveTimeLeft;
    /// <summary>
    /// The first trend starts five seconds in; later waits come from trendWaitTimes.
    /// </summary>
    private float trendWaitTimeLeft = 5f;
    private bool isTrendWaiting = true;
    private bool isTrendActive;


    private int trendTracker;
    private ScriptableTrend lastTrend;
    void Update()
    {
        if (MainSceneManager.INSTANCE._globalPause)
        {
            return;
        }

        if (isTrendActive)
        {
            trendActiveTimeLeft -= Time.deltaTime;
            // Published to the shared state each frame; the last value can be slightly negative.
            MainSceneManager.INSTANCE._trendend = trendActiveTimeLeft;

            if (trendActiveTimeLeft < 0f)
            {
                DisableTrend();
            }
        }
        else if (isTrendWaiting)
        {
            trendWaitTimeLeft -= Time.deltaTime;

            if (trendWaitTimeLeft <= 0f)
            {
                ActivateTrend();
            }
        }
    }

    private void ActivateTrend()
    {
        isTrendActive = true;
        isTrendWaiting = false;
        trendActiveTimeLeft = trendActiveTimes[UnityEngine.Random.Range(0, trendActiveTimes.Length)];
        activeTrend = allTrends[UnityEngine.Random.Range(0, allTrends.Count)];
        // Rerolls until it differs from the previous trend; a single trend in the list repeats.
        while (activeTrend == lastTrend && allTrends.Count > 1)
        {
            Debug.Log("Check");
            activeTrend = allTrends[UnityEngine.Random.Range(0, allTrends.Count)];
        }
        Debug.Log("Check stop");
        photoManager.SetTrend(activeTrend);
        MainSceneManager.INSTANCE.trendstuff = activeTrend;
    }

    private void DisableTrend()
    {
        // Remembered so the next activation rerolls instead of repeating it.
        lastTrend = activeTrend;
        isTrendActive = false;
        isTrendWaiting = true;
        trendWaitTimeLeft = trendWaitTimes[UnityEngine.Random.Range(0, trendWaitTimes.Length)];
        activeTrend = null;
        photoManager.SetTrend(null);
        MainSceneManager.INSTANCE.trendstuff = null;
    }
    
    
}

/// <summary>
/// Coroutines that set Time.timeScale, wait a given number of frames or real-time seconds, and then
/// reset it to 1. Waiting in real time keeps the pause the same length whatever the scale, even at
/// zero.
/// </summary>
public static class TimeController
{
    public static System.Collections.IEnumerator TimeFreezeProcess(float timeScale, int frames)
    {
        UnityEngine.Time.timeScale = timeScale;
        for (var i = 0; i < frames; i++)
        {
            yield return null;
        }
        UnityEngine.Time.timeScale = 1f;
    }

    public static System.Collections.IEnumerator TimeFreezeProcess(float timeScale, float durationInSeconds)
    {
        UnityEngine.Time.timeScale = timeScale;
        
        
        yield return new UnityEngine.WaitForSecondsRealtime(durationInSeconds);
        UnityEngine.Time.timeScale = 1f;
    }
}

/// <summary>
/// Lets any object start a coroutine by running it on the GameManager singleton.
/// </summary>
public static class SystemObjectExtensions
{
    public static void StartCoroutine(this System.Object @object, System.Collections.IEnumerator routine)
    {
        Singleton<GameManager>.Instance.StartCoroutine(routine);
    }

}

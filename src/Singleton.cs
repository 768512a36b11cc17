using System.Text;
using UnityEngine;

/// <summary>
/// A lazily resolved per-type instance. It reuses the single object in the scene, creates one if
/// none exists, and keeps the first of several.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    //Flag to avoid a bug of recreating an instance of a Singleton when the app is being quit
    static private bool isApplicationQuitting = false;

    /// <summary> Returns the instance of this singleton. </summary>
    public static T Instance
    {
        get
        {
            //Avoiding accessing the Singleton Instance when destroying objects and the app gets closed,
            //which generates an issue where a new instance of itself is created and import resources might
            //not be destroyed afterwards
            if (isApplicationQuitting) return null;

            // Only searched on first access or after the cached object has been destroyed.
            if (instance == null)
            {
                T[] instancesInScene = FindObjectsOfType<T>();

                //If there's no singleton in the scene, create one.
                if (instancesInScene.Length == 0)
                {
                    // The new GameObject is named after the type with spaces inserted, for example
                    // "SkinsManager" becomes "Skins Manager".
                    instance = new GameObject(AddSpacesToSentence(typeof(T).ToString(), true)).AddComponent<T>();
                }
                //If there's exactly 1 singleton in the scene, return it
                else if (instancesInScene.Length == 1)
                {
                    instance = instancesInScene[0];
                }
                //If there's more than 1 singleton in the scene
                else
                {
                    instance = instancesInScene[0];
                    // Index 0 is kept as the instance, so only the entries after it are destroyed.
                    for (int i = instancesInScene.Length - 1; i > 0; i--)
                    {
                        Destroy(instancesInScene[i].gameObject);
                    }
                }
            }

            return instance;
        }
    }

    protected virtual void OnApplicationQuit()
    {
        // Set when the application quits, not when a duplicate or a scene's instance is destroyed.
        // From then on Instance returns null for this T.
        isApplicationQuitting = true;
    }

    /// <summary>
    /// Adds spaces to sentence based on the uppercase caracters on the string.
    /// </summary>
    /// <param name="text"> Sentence to be modified </param>
    /// <param name="preserveAcronyms"> Conserve acronyms. For example ABCDef would be converted into A B C Def instead of A B C D ef </param>
    /// <returns></returns>
    private static string AddSpacesToSentence(string text, bool preserveAcronyms)
    {
        if (text == "")
            return "";

        // The capacity allows for at most one added space per character.
        StringBuilder newText = new StringBuilder(text.Length * 2);

        newText.Append(text[0]);

        for (int i = 1; i < text.Length; i++)
        {
            // A space goes before an uppercase letter that follows a lowercase letter. With
            // acronyms preserved, a space also goes before the last capital of a run when a
            // lowercase letter comes next, so "ABCDef" becomes "ABC Def".
            if (char.IsUpper(text[i]))
                if ((text[i - 1] != ' ' && !char.IsUpper(text[i - 1])) ||
                    (preserveAcronyms && char.IsUpper(text[i - 1]) &&
                     i < text.Length - 1 && !char.IsUpper(text[i + 1])))
                    newText.Append(' ');
            newText.Append(text[i]);
        }

        return newText.ToString();
    }
}

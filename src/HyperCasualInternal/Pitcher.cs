using UnityEngine;

namespace HyperCasualInternal
{
    /// <summary>
    /// Pitcher allows users to create copies of pitched assets in a same scene
    /// </summary>
    public class Pitcher : ScriptableObject
    {
        public void CreatePitchedCopies(string filePath, int pitchStep, int quantity)
        {
        }
    }
}

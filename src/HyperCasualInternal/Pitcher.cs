using System.IO;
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
            for (int i = 1; i <= quantity; i++)
            {
                string copyPath = Path.ChangeExtension(filePath, null) + "_" + i * pitchStep + Path.GetExtension(filePath);
                Processor.RunCommand("sox", "\"" + filePath + "\"", "\"" + copyPath + "\" pitch " + i * pitchStep);
            }
        }
    }
}

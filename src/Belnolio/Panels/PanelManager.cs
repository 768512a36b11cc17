using System.Linq;
using UnityEngine;

namespace Belnolio.Panels
{
    /// <summary>
    /// Finds the scene's panels, open or closed, and opens them.
    /// </summary>
    public static class PanelManager
    {
        public static T GetPanel<T>() where T : WooPanel => Object.FindObjectsOfType<T>(true).FirstOrDefault();

        public static T Open<T>() where T : WooPanel
        {
            T panel = GetPanel<T>();
            panel.Open();
            return panel;
        }
    }
}

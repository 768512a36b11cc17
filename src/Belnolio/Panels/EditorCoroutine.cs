using System;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
using Belnolio.Panels;
namespace Belnolio.Panels{
    /// <summary>
    /// provides fallback for EditorCoroutines package.
    /// </summary>
    public class EditorCoroutine
{
    /// <summary>
    /// Holds no state, so creating one has no effect.
    /// </summary>
    public EditorCoroutine() { }
}//end class: EditorCoroutine

}//end namespace: Belnolio.Panels

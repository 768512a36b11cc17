using UnityEngine;

/// <summary>
/// Draws the background as a vertical gradient: its bottom (time 0) and top (time 1) colours are
/// written into the background material.
/// </summary>
public class GradientBackground : MonoBehaviour
{
    [SerializeField] private Material material;
    [SerializeField] private Gradient gradient;

    public Gradient Gradient { get => gradient; set => gradient = value; }

    public void UpdateMaterial()
    {
        material.SetColor("_BottomColor", gradient.Evaluate(0f));
        material.SetColor("_TopColor", gradient.Evaluate(1f));
    }
}

namespace HyperCasual.Runner
{
    /// <summary>
    /// Implemented by a track piece that reacts to being placed by GenerationManager.
    /// </summary>
    public interface IGenerationObjectBehaviour
    {
        void OnGenerated();
    }
}

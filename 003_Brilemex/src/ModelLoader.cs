namespace Brilemex
{
    /// <summary>
    /// Holds one lazily created Model and allows at most one open LoadSession at a time;
    /// RecreateModels is refused while a session is open.
    /// </summary>
    public sealed class ModelLoader : IModelSource, System.IDisposable
    {
        public void Dispose()
        {
            models.Dispose();
        }

        public void RecreateModels()
        {
            if (sessionActive) throw new System.InvalidOperationException();
            models.Recreate();
        }
        public sealed class LoadSession : System.IDisposable
        {

            public LoadSession([JetBrains.Annotations.NotNull] ModelLoader loadedModels, bool enableAldatia)
            {
                loader = loadedModels;
                if (enableAldatia)
                {
                    CurrentModel = loadedModels.models.GetValidValue();
                }
                else
                {
                    // Without a model load, creation is held off until this suppression is
                    // disposed.
                    suppression = loadedModels.models.Suppress();
                }
                // Set once the model is taken, so StartSession and RecreateModels reject a second
                // caller, and a load that throws leaves no session open.
                loadedModels.sessionActive = true;
            }
            
            [JetBrains.Annotations.NotNull] private readonly ModelLoader loader;
            [JetBrains.Annotations.CanBeNull] private readonly System.IDisposable suppression;
            private Model currentModel;
            
            [JetBrains.Annotations.CanBeNull] public Model CurrentModel { get => currentModel; private set => currentModel = value; }

            public void Dispose()
            {
                // Cleared first so the session no longer hands out the model once disposal starts.
                CurrentModel = null;
                // A second Dispose finds the flag already cleared and throws rather than silently
                // passing; cleared before the model is recreated, so a creation that throws leaves
                // no session open.
                if (!loader.sessionActive) throw new SessionDisposedException();
                loader.sessionActive = false;
                suppression?.Dispose();
                // Runs after the suppression is released, so the model is valid when the next
                // session starts.
                loader.models.GetValidValue();
            }
        }
        
        private bool sessionActive;

        [JetBrains.Annotations.NotNull] private readonly global::Brilemex.DeferredValue<global::Brilemex.Model> models = new global::Brilemex.DeferredValue<global::Brilemex.Model>(() => new global::Brilemex.Model((ModelDescriptor) ModelRegistry.CurrentDescriptor));
    
        [JetBrains.Annotations.NotNull]
        public global::Brilemex.ModelLoader.LoadSession StartSession(bool loadModel, bool unsupportedMode)
        {
            // Only one session may be open; it must be disposed before another starts.
            if (sessionActive) throw new System.InvalidOperationException();
            if (unsupportedMode) throw new System.NotSupportedException();
            return new global::Brilemex.ModelLoader.LoadSession(this, loadModel);
        }
    }

}

/*
 * Binds the environment tab's sliders and reset button to the scene. Each slider change is passed
 * unchanged to the directional light controller, the skybox importer, the 2D image importer, or
 * Unity's RenderSettings ambient values. Handlers are attached in OnEnable and detached in
 * OnDisable. After attaching them, OnEnable pulls the current scene values back into the sliders
 * through RefreshUI. The reset button resets the skybox render settings and the light, then
 * refreshes the sliders so they match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// <para>Handles UI And Logic For The UI Of The Environment Tab</para>
    /// </summary>
    public sealed class EnvironmentTab : MonoBehaviour
    {
        /// <summary>
        /// Serialized, but Awake overwrites it with the result of a scene search, so an inspector
        /// assignment does not survive; it becomes null if no CurrentProject exists.
        /// </summary>
        [SerializeField] CurrentProject currentProject;
        [SerializeField] DirectionalLightController directionalLight;
        /// <summary>
        /// Light sliders pass their values straight to the directional light controller, and
        /// RefreshUI reads them back from it.
        /// </summary>
        [SerializeField] CustomSlider2 lightIntensitySlider;
        [SerializeField] CustomSlider2 lightElevationSlider;
        [SerializeField] CustomSlider2 lightAzimuthSlider;
        /// <summary>
        /// Drives RenderSettings directly rather than a controller; see OnAmbientIntensityChanged.
        /// </summary>
        [SerializeField] CustomSlider2 ambientIntensitySlider;
        [SerializeField] Button resetButton;
        [SerializeField] SkyboxImporter skyboxImporter;
        /// <summary>
        /// Skybox sliders forward to the skybox importer; RefreshUI reads the scale, rotation and
        /// exposure slider values back from it.
        /// </summary>
        [SerializeField] CustomSlider2 skyboxExposureSlider;
        [SerializeField] CustomSlider2 skyboxHeightSlider;
        [SerializeField] CustomSlider2 skyboxRotationSlider;
        [SerializeField] CustomSlider2 skyboxScaleSlider;
        [SerializeField] Camera mainCamera;
        /// <summary>
        /// Image sliders control the object placed by the 2D importer: height, per-axis position
        /// and rotation, and one uniform scale.
        /// </summary>
        [SerializeField] CustomSlider2 imageHeightSlider;
        [SerializeField] TwoDimensionalImporter twoDimensionalImporter;
        [SerializeField] CustomSlider2 imagePositionXSlider;
        [SerializeField] CustomSlider2 imagePositionYSlider;
        [SerializeField] CustomSlider2 imagePositionZSlider;
        [SerializeField] CustomSlider2 imageRotationXSlider;
        [SerializeField] CustomSlider2 imageRotationYSlider;
        [SerializeField] CustomSlider2 imageRotationZSlider;
        [SerializeField] CustomSlider2 imageScaleSlider;
        /// <summary>
        /// Awake runs before OnEnable, so the project lookup finishes before any handler is
        /// attached.
        /// </summary>
        void Awake()
        {
            currentProject = FindAnyObjectByType<CurrentProject>();
        }
        /// <summary>
        /// Each image handler forwards the slider value as is; no clamping or conversion happens in
        /// this class.
        /// </summary>
        void OnImageHeightChanged(float value)
        {
            twoDimensionalImporter.SetHeight(value);
        }
        void OnImagePositionXChanged(float value)
        {
            twoDimensionalImporter.SetPositionX(value);
        }
        void OnImagePositionYChanged(float value)
        {
            twoDimensionalImporter.SetPositionY(value);
        }
        void OnImagePositionZChanged(float value)
        {
            twoDimensionalImporter.SetPositionZ(value);
        }
        void OnImageRotationXChanged(float value)
        {
            twoDimensionalImporter.SetRotationX(value);
        }
        void OnImageRotationYChanged(float value)
        {
            twoDimensionalImporter.SetRotationY(value);
        }
        void OnImageRotationZChanged(float value)
        {
            twoDimensionalImporter.SetRotationZ(value);
        }
        /// <summary>
        /// One slider drives scale, so the tab offers no per-axis scaling.
        /// </summary>
        void OnImageScaleChanged(float value)
        {
            twoDimensionalImporter.SetUniformScale(value);
        }
        /// <summary>
        /// Light values are forwarded unchanged, so their ranges come from the slider setup and the
        /// controller.
        /// </summary>
        void OnLightIntensityChanged(float value)
        {
            directionalLight.SetIntensity(value);
        }
        void OnLightElevationChanged(float value)
        {
            directionalLight.SetElevation(value);
        }
        void OnLightAzimuthChanged(float value)
        {
            directionalLight.SetAzimuth(value);
        }
        /// <summary>
        /// Mirrors OnEnable handler by handler. A handler added there but not removed here would be
        /// attached again on the next enable and would then fire twice per change.
        /// </summary>
        void OnDisable()
        {
            resetButton.onClick.RemoveListener(OnResetClicked);
            ambientIntensitySlider.ValueChanged -= OnAmbientIntensityChanged;
            lightIntensitySlider.ValueChanged -= OnLightIntensityChanged;
            lightElevationSlider.ValueChanged -= OnLightElevationChanged;
            lightAzimuthSlider.ValueChanged -= OnLightAzimuthChanged;
            skyboxScaleSlider.ValueChanged -= OnSkyboxScaleChanged;
            skyboxExposureSlider.ValueChanged -= OnSkyboxExposureChanged;
            skyboxRotationSlider.ValueChanged -= OnSkyboxRotationChanged;
            skyboxHeightSlider.ValueChanged -= OnSkyboxHeightChanged;
            imageScaleSlider.ValueChanged -= OnImageScaleChanged;
            imageHeightSlider.ValueChanged -= OnImageHeightChanged;
            imagePositionXSlider.ValueChanged -= OnImagePositionXChanged;
            imagePositionYSlider.ValueChanged -= OnImagePositionYChanged;
            imagePositionZSlider.ValueChanged -= OnImagePositionZChanged;
            imageRotationXSlider.ValueChanged -= OnImageRotationXChanged;
            imageRotationYSlider.ValueChanged -= OnImageRotationYChanged;
            imageRotationZSlider.ValueChanged -= OnImageRotationZChanged;
        }
        void OnEnable()
        {
            resetButton.onClick.AddListener(OnResetClicked);
            ambientIntensitySlider.ValueChanged += OnAmbientIntensityChanged;
            lightIntensitySlider.ValueChanged += OnLightIntensityChanged;
            lightElevationSlider.ValueChanged += OnLightElevationChanged;
            lightAzimuthSlider.ValueChanged += OnLightAzimuthChanged;
            skyboxScaleSlider.ValueChanged += OnSkyboxScaleChanged;
            skyboxExposureSlider.ValueChanged += OnSkyboxExposureChanged;
            skyboxRotationSlider.ValueChanged += OnSkyboxRotationChanged;
            skyboxHeightSlider.ValueChanged += OnSkyboxHeightChanged;
            imageScaleSlider.ValueChanged += OnImageScaleChanged;
            imageHeightSlider.ValueChanged += OnImageHeightChanged;
            imagePositionXSlider.ValueChanged += OnImagePositionXChanged;
            imagePositionYSlider.ValueChanged += OnImagePositionYChanged;
            imagePositionZSlider.ValueChanged += OnImagePositionZChanged;
            imageRotationXSlider.ValueChanged += OnImageRotationXChanged;
            imageRotationYSlider.ValueChanged += OnImageRotationYChanged;
            imageRotationZSlider.ValueChanged += OnImageRotationZChanged;
            // Runs on every enable, so the sliders show values changed while the tab was hidden.
            RefreshUI();
        }
        /// <summary>
        /// Sets the equator colour to a grey whose channels equal the value, keeping its alpha, and
        /// sets ambientIntensity to the same value. For example, 0.5 gives colour (0.5, 0.5, 0.5,
        /// a) and intensity 0.5. Only ambientIntensity is read back in RefreshUI.
        /// </summary>
        void OnAmbientIntensityChanged(float value)
        {
            // Color is a struct, so the local copy must be modified and assigned back for the
            // change to reach RenderSettings.
            Color color = RenderSettings.ambientEquatorColor;
            color.r = value;
            color.g = value;
            color.b = value;
            RenderSettings.ambientEquatorColor = color;
            RenderSettings.ambientIntensity = value;
        }
        void OnSkyboxExposureChanged(float value)
        {
            skyboxImporter.SetSkyboxExposure(value);
        }
        void OnSkyboxHeightChanged(float value)
        {
            skyboxImporter.SetHeight(value);
        }
        void OnSkyboxRotationChanged(float value)
        {
            skyboxImporter.SetRotationY(value);
        }
        void OnSkyboxScaleChanged(float value)
        {
            skyboxImporter.SetUniformScale(value);
        }
        /// <summary>
        /// Both resets run before RefreshUI, so the sliders read the post-reset values and not the
        /// discarded ones.
        /// </summary>
        void OnResetClicked()
        {
            skyboxImporter.ApplySkyboxToRenderSettings();
            directionalLight.ResetToInitial();
            RefreshUI();
        }
        /// <summary>
        /// Reads each value from its owning object at call time instead of from a cache.
        /// </summary>
        void RefreshUI()
        {
            ambientIntensitySlider.SetValueWithoutNotify(RenderSettings.ambientIntensity);
            lightIntensitySlider.SetValueWithoutNotify(directionalLight.GetIntensity());
            lightElevationSlider.SetValueWithoutNotify(directionalLight.GetElevation());
            lightAzimuthSlider.SetValueWithoutNotify(directionalLight.GetAzimuth());
            skyboxScaleSlider.SetValueWithoutNotify(skyboxImporter.GetScale());
            skyboxExposureSlider.SetValueWithoutNotify(skyboxImporter.GetOpacity());
            skyboxRotationSlider.SetValueWithoutNotify(skyboxImporter.GetRotationY());
            imageScaleSlider.SetValueWithoutNotify(twoDimensionalImporter.GetScale());
            imageHeightSlider.SetValueWithoutNotify(twoDimensionalImporter.GetHeight());
            // Position and rotation are each fetched once as a vector and split across three
            // per-axis sliders, in whatever units the importer returns.
            Vector3 a = twoDimensionalImporter.GetPosition();
            Vector3 b = twoDimensionalImporter.GetRotation();
            imagePositionXSlider.SetValueWithoutNotify(a.x);
            imagePositionYSlider.SetValueWithoutNotify(a.y);
            imagePositionZSlider.SetValueWithoutNotify(a.z);
            imageRotationXSlider.SetValueWithoutNotify(b.x);
            imageRotationYSlider.SetValueWithoutNotify(b.y);
            imageRotationZSlider.SetValueWithoutNotify(b.z);
        }
    }
}

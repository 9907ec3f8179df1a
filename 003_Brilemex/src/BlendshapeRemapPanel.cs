/*
 * Drives one face blendshape, and optionally a second one, from the drag of a min-max slider.
 * InitializeBlendshapes must run before the component is enabled, because OnEnable subscribes to
 * the slider's drag-start, value-change and drag-end events and reads the slider field to do so.
 * OnDisable removes those same listeners. At drag start the current rig weight of each shape is
 * cached. Each value change applies those cached weights together with the slider's left and right
 * values. Drag end records the result as a FaceBlendShapeCommand through UndoHistory.
 */
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Brilemex
{

    public sealed class BlendshapeRemapPanel : MonoBehaviour
    {

        private global::Brilemex.Serialization.FaceBlendShape shape;
        /// <summary>
        /// Weight of shape read at drag start. Every value change during that drag passes this same
        /// captured value rather than the weight it has just set, so the updates within one drag do
        /// not build on each other.
        /// </summary>
        private float shapeWeight;
        private Brilemex brilemex;
        private global::Brilemex.Serialization.FaceBlendShape? secondShape;
        private float secondShapeWeight;
        
        private MinMaxSlider slider;

        public void InitializeBlendshapes
            ([NotNull] MinMaxSlider _slider, 
                global::Brilemex.Serialization.FaceBlendShape _shape, 
                global::Brilemex.Serialization.FaceBlendShape? _updateShape,
                [NotNull] Brilemex _animate)
        {


            slider = _slider;
            shape = _shape;
            brilemex = _animate;
            secondShape = _updateShape;

        }

        private void OnDisable()
        {
            slider.OnDragStarted
                .RemoveListener(HandleDragStarted);  
            
            slider.OnValuesChanged
                .RemoveListener(HandleValuesChanged);
            
            slider.OnDragEnded
                .RemoveListener(HandleDragEnded);
        }

        private void OnEnable()
        {
            slider.OnDragStarted
                .AddListener(HandleDragStarted);  
            
            slider.OnValuesChanged
                .AddListener(HandleValuesChanged);
            
            slider.OnDragEnded
                .AddListener(HandleDragEnded);
        }

        private void HandleDragEnded()
        {
            if (brilemex == null)
            {
                return;
            }

            UndoHistory.RunCommand
                (new FaceBlendShapeCommand(brilemex,
                    shape,
                    secondShape,
                    slider));
        }

        private void HandleValuesChanged(float _left, float _right)
        {
            if (brilemex == null)
            {
                return;
            }
  
            brilemex.PoseVisualizer.FaceRig
                .SetWeightSmoothed(shape, shapeWeight, _left, _right, 1f);
 
            // Single-shape panels stop here. The second shape gets the same left and right values,
            // paired with its own weight captured at drag start.
            if(secondShape == null) return;

            brilemex.PoseVisualizer.FaceRig
                    .SetWeightSmoothed(secondShape.Value, secondShapeWeight, _left, _right, 1f);
        }

        private void HandleDragStarted()
        {
            shapeWeight = brilemex.PoseVisualizer.FaceRig
                .GetCurrentWeight(shape);

            if(secondShape == null) return;

            secondShapeWeight = brilemex.PoseVisualizer.FaceRig
                .GetCurrentWeight(secondShape.Value);
        }
    }


}

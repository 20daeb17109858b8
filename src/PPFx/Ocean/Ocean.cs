using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Loaf.PPFx.Ocean
{
    [Serializable]
    [PostProcess(typeof(OceanRenderer), PostProcessEvent.AfterStack, "Custom/Ocean", true)]
    public sealed class Ocean : PostProcessEffectSettings
    {
        [Range(0, 100), Tooltip("Scale Setting.")]
        public IntParameter scale = new IntParameter { value = 1 };

        [Range(0,1)]
        public FloatParameter patternBlend = new FloatParameter { value = 0.4f };

        /// <summary>
        /// No Range here, so the inspector leaves the height unbounded, unlike scale and blend.
        /// </summary>
        public FloatParameter oceanHeight = new FloatParameter { value = 0 };
    }
}

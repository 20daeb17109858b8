/*
 * Defines a post-processing effect that runs after the built-in stack. The Ocean settings hold
 * three values, and on each render OceanRenderer copies them into shader properties and draws the
 * source image to the destination through pass 0 of the Hidden/Custom/Ocean shader.
 */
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

        public FloatParameter oceanHeight = new FloatParameter { value = 0 };
    }

    public sealed class OceanRenderer : PostProcessEffectRenderer<Ocean>
    {
        public override void Render(PostProcessRenderContext context)
        {
            var sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/Ocean"));
            // The integer scale is converted to its int value and then widened to a float, so the
            // shader reads _Scale as a float.
            sheet.properties.SetFloat("_Scale", settings.scale);
            sheet.properties.SetFloat("_PatternBlend", settings.patternBlend);
            sheet.properties.SetFloat("_OceanHeight", settings.oceanHeight);
            context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
        }
    }
}

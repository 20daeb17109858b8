/*
 * Defines a post-processing effect that runs after the built-in stack. OutlineRenderer writes the
 * scale and blend settings into shader properties and redraws the source into the destination
 * through pass 0 of Hidden/Custom/Outline.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Loaf.PPFx.Outline
{
    [Serializable]
    [PostProcess(typeof(OutlineRenderer), PostProcessEvent.AfterStack, "Custom/Outline", true)]
    public sealed class Outline : PostProcessEffectSettings
    {
        /// <summary>
        /// The range only limits the inspector slider; the value reaches the shader as a float.
        /// </summary>
        [Range(0, 100), Tooltip("Scale Setting.")]
        public IntParameter scale = new IntParameter { value = 1 };

        [Range(0,1)]
        public FloatParameter patternBlend = new FloatParameter { value = 0.4f };
    }

    public sealed class OutlineRenderer : PostProcessEffectRenderer<Outline>
    {
        public override void Render(PostProcessRenderContext context)
        {
            var sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/Outline"));
            sheet.properties.SetFloat("_Scale", settings.scale);
            sheet.properties.SetFloat("_PatternBlend", settings.patternBlend);
            context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
        }
    }
}

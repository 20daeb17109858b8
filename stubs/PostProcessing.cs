// Stand-in for Unity's post-processing stack: the members the effects call. The command buffer draws
// nothing but records each draw asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public record struct RenderTargetIdentifier(string name);

	public class CommandBuffer
	{
		public readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet sheet, int pass)> draws = new();
		public void BlitFullscreenTriangle(RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet sheet, int pass) => draws.Add((source, destination, sheet, pass));
	}

	public enum PostProcessEvent { AfterStack }

	public sealed class PostProcessAttribute : Attribute
	{
		public readonly Type renderer;
		/// <summary>
		/// Keeps only the renderer type, unlike Unity's attribute, which also stores the event,
		/// menu item and scene-view flag.
		/// </summary>
		public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView) => this.renderer = renderer;
	}

	public class PostProcessEffectSettings { }

	public class ParameterOverride<T>
	{
		public T value;
		public static implicit operator T(ParameterOverride<T> prop) => prop.value;
	}

	public class IntParameter : ParameterOverride<int> { }

	public class FloatParameter : ParameterOverride<float> { }

	public abstract class PostProcessEffectRenderer
	{
		public abstract void SetSettings(PostProcessEffectSettings settings);
		public abstract void Render(PostProcessRenderContext context);
	}

	public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer where T : PostProcessEffectSettings
	{
		public T settings { get; private set; }
		public override void SetSettings(PostProcessEffectSettings settings) => this.settings = (T)settings;
	}

	public class PostProcessRenderContext
	{
		public PropertySheetFactory propertySheets = new();
		public CommandBuffer command = new();
		public RenderTargetIdentifier source, destination;
	}

	public class PropertySheetFactory
	{
		/// <summary>
		/// Makes a new sheet on each call, whereas Unity's factory caches one per shader.
		/// </summary>
		public PropertySheet Get(Shader shader) => new() { shader = shader };
	}

	public class PropertySheet
	{
		public Shader shader;
		public readonly Material properties = new();
	}
}

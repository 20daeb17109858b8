// Plays Unity's part for the scripts, with the arguments the README gives.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lorvora.Input;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

namespace Loaf.Examples
{
	/// <summary>
	/// Builds the object tree the popups and effects expect, opens them, presses their buttons and
	/// reads back what they show, for Main and for the tests.
	/// </summary>
	public static class Program
	{
		static Transform Child(Transform parent, string name)
		{
			Transform t = new GameObject(name).transform;
			t.SetParent(parent);
			return t;
		}

		/// <summary>
		/// The children come first because AddComponent runs T's Awake at once, so anything it
		/// looks up by name must already exist.
		/// </summary>
		public static T Build<T>() where T : MonoBehaviour, new()
		{
			Transform popup = new GameObject("Popup").transform;
			popup.gameObject.AddComponent<AudioSource>();
			Child(popup, "Mesh").gameObject.AddComponent<SkinnedMeshRenderer>();
			Child(popup, "Fade").gameObject.AddComponent<MeshRenderer>();
			foreach (string button in new[] { "BtnContinue", "BtnRestart", "BtnAbandon" }) Child(popup, button);
			Transform page = Child(Child(Child(popup, "BookRenderer"), "Canvas"), "RightPage");
			string[] lines = "Shovel|Canteen|Tinderbox|Find the treasure".Split('|');
			for (int i = 0; i < 4; i++) Child(page, "TxtItem" + (i + 1)).gameObject.AddComponent<TextMeshProUGUI>().text = lines[i];
			return popup.gameObject.AddComponent<T>();
		}

		/// <summary>
		/// Any args[0] other than "end" opens the book, which marks a tool found when its name
		/// appears anywhere in args; for example, {"book","shovel"} finds only the shovel.
		/// </summary>
		public static Component Open(string[] args, Action closed)
		{
			if (args[0] == "end") {
				var end = Build<Popups.Endscreen.Popup>();
				end.OnClosed += p => closed();
				end.PostAwake();
				return end;
			}
			var book = Build<Popups.BookMenu.Popup>();
			book.OnClosed += p => closed();
			book.PostAwake(args.Contains("shovel"), args.Contains("canteen"), args.Contains("tinderbox"));
			return book;
		}

		/// <summary>
		/// Pointer down and then up over the same target, which a Button counts as a click; this
		/// throws if the child is missing or has no PointerTarget.
		/// </summary>
		public static void Press(Component popup, string button)
		{
			PointerTarget target = popup.transform.Find(button).GetComponent<PointerTarget>();
			target.PointerDown();
			target.PointerUp(target);
		}

		/// <summary>
		/// Mesh height, blend shape 0, the fade's _Size and the sound count; an unset blend or
		/// _Size reads as 0.
		/// </summary>
		public static (float y, float blend, float size, int sounds) Seen(Component popup)
		{
			var smr = popup.transform.Find("Mesh").GetComponent<SkinnedMeshRenderer>();
			float size = popup.transform.Find("Fade").GetComponent<MeshRenderer>().material.GetFloat("_Size");
			return (smr.transform.localPosition.y, smr.GetBlendShapeWeight(0), size, popup.GetComponent<AudioSource>().playCount);
		}

		public static string Lines(Component popup) => string.Join(" | ", Enumerable.Range(1, 4).Select(i => popup.transform.Find("BookRenderer/Canvas/RightPage/TxtItem" + i).GetComponent<TextMeshProUGUI>().text));

		/// <summary>
		/// args[0] picks the effect, and the rest are parsed culture-independently, with scale
		/// truncated to int: "ocean 3 0.5 -1.25" gives scale 3, blend 0.5 and height -1.25. The
		/// renderer type comes from the settings' PostProcess attribute, and it gets its settings
		/// before Render.
		/// </summary>
		public static PostProcessRenderContext Render(string[] args)
		{
			var v = args.Skip(1).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
			PostProcessEffectSettings settings = args[0] == "ocean"
				? new PPFx.Ocean.Ocean { scale = { value = (int)v[0] }, patternBlend = { value = v[1] }, oceanHeight = { value = v[2] } }
				: new PPFx.Outline.Outline { scale = { value = (int)v[0] }, patternBlend = { value = v[1] } };
			var renderer = (PostProcessEffectRenderer)Activator.CreateInstance(settings.GetType().GetCustomAttribute<PostProcessAttribute>().renderer);
			renderer.SetSettings(settings);
			var context = new PostProcessRenderContext { source = new("source"), destination = new("destination") };
			renderer.Render(context);
			return context;
		}

		static void Main(string[] args)
		{
			if (args[0] == "ocean" || args[0] == "outline") {
				foreach (var draw in Render(args).command.draws)
					Console.WriteLine($"{draw.source.name} -> {draw.destination.name} with {draw.sheet.shader.name}: {string.Join(", ", draw.sheet.properties.floats)}");
				return;
			}
			Application.quitting += () => Console.WriteLine("quit");
			Component popup = Open(args, () => Console.WriteLine("closed"));
			Console.WriteLine(Lines(popup) + "\n(y, blend, _Size, sounds) each frame:");
			void Frames()
			{
				// Eight frames of 0.125 s make one second.
				for (int i = 0; i < 8; i++) {
					Host.Step(0.125f);
					Console.WriteLine(Seen(popup));
				}
			}
			Frames();
			// The last argument names the button: "continue" becomes "BtnContinue".
			string verb = args.Last(), button = "Btn" + char.ToUpper(verb[0]) + verb[1..];
			// Stops after the first second when no such child has a PointerTarget, for example
			// when the last argument is "book".
			if (popup.transform.Find(button)?.GetComponent<PointerTarget>() == null) return;
			Press(popup, button);
			Frames();
			if (SceneManager.loadedScene != null) Console.WriteLine("scene loaded: " + SceneManager.loadedScene);
		}
	}
}

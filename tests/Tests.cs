/*
 * Checks the popups and effects through Program's helpers, with time advancing only through
 * Host.Step, so each assertion sees the state after a known number of seconds. Host.objects,
 * SceneManager.loadedScene and Application.quitting are static and outlive each test, so the
 * button test clears loadedScene itself and keeps its own flags.
 */
using System.Linq;
using Loaf.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Loaf.Tests
{
	public class PopupTests
	{
		[Theory]
		[InlineData("book shovel tinderbox", "<s>Shovel</s> | Canteen | <s>Tinderbox</s> | Find the treasure")]
		[InlineData("book tinderbox shovel canteen", "<s>Shovel</s> | <s>Canteen</s> | <s>Tinderbox</s> | Now that I have everything else, I should find the treasure by following the riddle below.")]
		public void BookOpensWithFoundToolsStruckThenRisesAndUnfolds(string args, string lines)
		{
			// Found tools are struck with <s>, and with all three found the last line is replaced.
			Component book = Program.Open(args.Split(' '), null);
			Assert.Equal(lines, Program.Lines(book));
			// The popup starts at y -2.43 with blend 100, reaches y 0 by 0.5 s, then drops the
			// blend with one sound.
			Assert.Equal((-2.43f, 100f, 0f, 0), Program.Seen(book));
			Host.Step(0.5f);
			Assert.Equal((0f, 100f, 0f, 0), Program.Seen(book));
			Host.Step(0.25f);
			Assert.Equal((0f, 75f, 0f, 1), Program.Seen(book));
			Host.Step(0.5f);
			Assert.Equal((0f, 0f, 0f, 1), Program.Seen(book));
		}

		[Fact]
		public void EndScreenOpensRisingAndGrowingTheFadeThenUnfolds()
		{
			Component end = Program.Open(new[] { "end" }, null);
			Host.Step(0.25f);
			Assert.Equal(5f, Program.Seen(end).size);
			Host.Step(0.5f);
			Assert.Equal((0f, 75f, 20f, 0), Program.Seen(end));
		}

		[Theory]
		[InlineData("book", "BtnContinue", null, 2)]
		[InlineData("book", "BtnRestart", "Loaf.Scenes.Game", 2)]
		[InlineData("book", "BtnAbandon", null, 1)]
		[InlineData("end", "BtnRestart", "Loaf.Scenes.Game", 0)]
		[InlineData("end", "BtnAbandon", null, 0)]
		public void ButtonsCloseAndUnloadRestartTheSceneOrQuit(string popup, string button, string scene, int sounds)
		{
			// closed records loadedScene at the moment OnClosed fires, so "before the scene" means
			// the popup closed before any scene load; Abandon neither closes nor moves the mesh
			// back down, and quits instead.
			SceneManager.loadedScene = null;
			string closed = null;
			bool bQuit = false;
			Application.quitting += () => bQuit = true;
			Component p = Program.Open(new[] { popup }, () => closed = SceneManager.loadedScene ?? "before the scene");
			// One second lets the opening finish before the press, and the four quarter frames
			// give the close its second.
			Host.Step(1);
			Program.Press(p, button);
			for (int i = 0; i < 4; i++) Host.Step(0.25f);
			bool bCloses = button != "BtnAbandon";
			var seen = Program.Seen(p);
			Assert.Equal((bCloses ? "before the scene" : null, scene, !bCloses, bCloses ? -2.43f : 0f, sounds), (closed, SceneManager.loadedScene, bQuit, seen.y, seen.sounds));
		}

		[Fact]
		public void SetDirectionShowsAHiddenPopupAndPlaysItOpen()
		{
			var book = Program.Build<Popups.BookMenu.Popup>();
			book.gameObject.SetActive(false);
			// Host.Step skips inactive objects, so the open pose is reached only if SetDirection
			// reactivates the popup.
			book.SetDirection(1);
			Host.Step(1);
			Assert.Equal((0f, 0f, 0f, 1), Program.Seen(book));
		}
	}

	public class EffectTests
	{
		[Theory]
		[InlineData("ocean 3 0.5 -1.25", "Hidden/Custom/Ocean", "_Scale _PatternBlend _OceanHeight")]
		[InlineData("outline 2 0.75", "Hidden/Custom/Outline", "_Scale _PatternBlend")]
		public void EffectDrawsSourceToDestinationWithItsShaderAndSettings(string args, string shader, string properties)
		{
			var draw = Program.Render(args.Split(' ')).command.draws.Single();
			Assert.Equal(("source", "destination", shader, 0), (draw.source.name, draw.destination.name, draw.sheet.shader.name, draw.pass));
			Assert.Equal(args.Split(' ').Skip(1).Select(float.Parse), properties.Split(' ').Select(draw.sheet.properties.GetFloat));
		}
	}
}

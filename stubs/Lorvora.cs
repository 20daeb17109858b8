// Replacement for Lorvora, an outside library that can't be had: the members the popups call.
using System;
using UnityEngine;
using Lorvora.Input;

namespace Lorvora
{
	public class TimeAnimation : MonoBehaviour
	{
		public Action<float> OnAnimationUpdate;
		public Action OnAnimationComplete;

		float lengthInSeconds = 1, direction, a;
		bool bPlaying = false;

		public void SetLengthInSeconds(float seconds) { lengthInSeconds = seconds; }

		public float GetDirection() { return direction; }

		// 1 plays a up to 1 over the length, -1 down to 0; instant jumps to that end.
		public void SetDirection(float direction, bool bInstant)
		{
			this.direction = direction;
			bPlaying = true;
			if (bInstant) Advance(1);
		}

		void Update()
		{
			if (bPlaying) Advance(Time.deltaTime / lengthInSeconds);
		}

		void Advance(float da)
		{
			a = Math.Clamp(a + direction * da, 0f, 1f);
			OnAnimationUpdate?.Invoke(a);
			if (a == (direction > 0 ? 1 : 0)) {
				bPlaying = false;
				OnAnimationComplete?.Invoke();
			}
		}

		// How far a has gone through the slice from start over length, 0 to 1.
		public static float GetNormalizedTimeInTimeSlice(float a, float start, float length)
		{
			return Math.Clamp((a - start) / length, 0f, 1f);
		}
	}
}

namespace Lorvora.Input
{
	// Pressed by the host's input: pointer down on it, then up over a target.
	public class PointerTarget : MonoBehaviour
	{
		public bool bSelected = false;
		public void PointerDown() { bSelected = true; }
		public virtual void PointerUp(PointerTarget over) { }
	}
}

namespace Lorvora.UI
{
	public class Button : PointerTarget
	{
		public Action<PointerTarget, string> OnClicked;
		public bool unSelectOnPointerUp = false;

		// A click is a press that went down on this button and comes up on it.
		public override void PointerUp(PointerTarget over)
		{
			bool bClicked = bSelected && over == this;
			if (unSelectOnPointerUp) bSelected = false;
			if (bClicked) OnClicked?.Invoke(this, gameObject.name);
		}
	}

	public static class PopupManager
	{
		public static void Unload(GameObject popup) { GameObject.Destroy(popup); }
	}
}

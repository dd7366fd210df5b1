// Stand-in for Unity's UI: Canvas, CanvasGroup and the UnityEngine.UI components that the scripts
// use. Nothing is drawn; a host reads the texts, images and alphas, and clicks buttons, whose
// onClick the scenes wire to the scripts' handlers.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	/// <summary>Its alpha multiplies the alpha of everything under it.</summary>
	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public enum FontStyle { Normal, Bold }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>Anything drawn on a canvas; a button is clicked through an enabled one.</summary>
	public class Graphic : Behaviour
	{
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
		public FontStyle fontStyle;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Image : Graphic
	{
	}

	/// <summary>Stacks its children down from the top of its rect, each as tall as its LayoutElement.</summary>
	public class VerticalLayoutGroup : Behaviour
	{
		internal void Arrange()
		{
			float top = ((RectTransform)transform).sizeDelta.y / 2;
			foreach (Transform child in transform)
			{
				float height = child.GetComponent<LayoutElement>()?.minHeight ?? 0;
				child.localPosition = new Vector3(0, top - height / 2, 0);
				top -= height;
			}
		}
	}

	public class LayoutElement : Behaviour
	{
		public float minHeight;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

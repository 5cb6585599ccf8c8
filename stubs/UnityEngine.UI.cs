// Stand-in for Unity's UI library (UnityEngine.UI): Text, Image and Button, with only the members
// that the game's scripts call. Nothing is drawn; the host's screen reads the texts.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		/// <summary>Keeps the listeners that the code adds; a click (the host's row) runs them.</summary>
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void Invoke() { listeners.ForEach(call => call()); }
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

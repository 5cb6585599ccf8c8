// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Scenes are not files here:
// LoadScene asks the host (through build) to make that scene's objects, and UnloadScene destroys
// every object that belongs to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Additive }

	public static class SceneManager
	{
		/// <summary>Set by the host: builds the named scene's objects.</summary>
		public static Action<string> build;
		public static List<string> loaded = new List<string>();

		public static void LoadScene(string name, LoadSceneMode mode)
		{
			string before = Engine.scene;
			Engine.scene = name;
			loaded.Add(name);
			build(name);
			Engine.scene = before;
		}

		public static bool UnloadScene(string name)
		{
			foreach (GameObject g in Engine.objects.Where(g => g.scene == name).ToList()) {
				Object.Destroy(g);
			}
			return loaded.Remove(name);
		}
	}
}

// The host's part: the scene builders, one a scene name that the game loads. Each creates the
// scene's objects in code, in the plainest working form: the tagged objects that the scripts look
// up, the named markers and curves they find, the prefabs they load and the inspector fields they
// read. Art stays blank. Each builder is a static method of Scenes marked with its scene name.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string Name;
		public SceneAttribute(string name) { Name = name; }
	}

	public static partial class Scenes
	{
		public static void Register()
		{
			foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				SceneAttribute scene = m.GetCustomAttribute<SceneAttribute>();
				if (scene != null) Engine.Scenes[scene.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
			}
		}

		[Scene("Main Menu Scene")]
		private static void MainMenu()
		{
		}
	}
}

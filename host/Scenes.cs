// The host's part: the scene builders, one a scene name that the game loads. Each creates the
// scene's objects in code, in the plainest working form: the tagged objects that the scripts look
// up, the named markers and curves they find, the prefabs they load and the inspector fields they
// read. Art stays blank.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.Scenes["Main Menu Scene"] = MainMenu;
		}

		private static void MainMenu()
		{
		}
	}
}

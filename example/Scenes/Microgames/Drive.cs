using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>What the driving, tilting and physics microgames share: camera, root, player, sounds.</summary>
	public static class Drive
	{
		/// <summary>
		/// The camera and the microgame's root, which switches the disableables under it on and off; with
		/// togglesFirst that switch comes first, so the game's scripts first start when the play does.
		/// </summary>
		public static GameObject Root(Vector3 camera, bool togglesFirst = false)
		{
			Add<Camera>(Go("Main Camera", camera), c => c.tag = "MainCamera");
			GameObject game = Go("Game");
			if (togglesFirst) Add<ToggleMicrogameDisableables>(game);
			return game;
		}

		public static MicrogamePlayer Player(GameObject game, float beats, MicrogameCondition[] win, MicrogameCondition[] lose, bool endurance = false)
		{
			if (!game.GetComponent<ToggleMicrogameDisableables>()) Add<ToggleMicrogameDisableables>(game);
			return Add<MicrogamePlayer>(game, p =>
			{
				p.beats = beats;
				p.isEndurance = endurance;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition>(win);
				p.loseConditions = new List<MicrogameCondition>(lose);
			});
		}

		public static AudioSource Sound(string name, Transform parent)
		{
			return Add<AudioSource>(name, parent, s => { s.clip = Clip(name); s.playOnAwake = false; });
		}

		public static GameObject Box(string name, Vector3 position, Vector2 size, int layer, Transform parent, bool trigger = false)
		{
			GameObject go = Go(name, position, parent);
			go.layer = layer;
			Add<BoxCollider>(go, b => { b.size = new Vector3(size.x, size.y, 1f); b.isTrigger = trigger; });
			return go;
		}
	}
}

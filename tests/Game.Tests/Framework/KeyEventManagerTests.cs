/*
 * Tests a KeyEventManager that a MonoBehaviour polls each Update. Escape key-up handlers are
 * registered on four components, and one component is destroyed. A press is then simulated and
 * frames are stepped. On the second frame only the newest handler (returns false) and then the
 * middle one (returns true) run; the destroyed and oldest ones do not.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZennoVik.Libraries;

namespace Game.Tests.Framework
{
	/// <summary>Polls the key handlers every frame, as the game's roots do in Update.</summary>
	public class KeyPump : MonoBehaviour
	{
		public KeyEventManager keyEventManager = new KeyEventManager();

		public void Update()
		{
			keyEventManager.InvokeKeyEvent();
		}
	}

	public class KeyEventManagerTests : FrameworkTest
	{
		[Fact]
		public void EscapeGoesToTheNewestLiveHandlerUntilOneConsumesIt()
		{
			var pump = Create<KeyPump>("Pump");
			var oldest = Create<Plain>("Oldest");
			var middle = Create<Plain>("Middle");
			var gone = Create<Plain>("Gone");
			var newest = Create<Plain>("Newest");
			var calls = new List<string>();
			var keys = pump.keyEventManager;
			// Kept in a variable so that Find and Remove below can look the handler up by this
			// same delegate instance.
			KeyEventManager.OnKeyDelegate onMiddle = () => { calls.Add("middle"); return true; };
			keys.RegisterKeyUpEventHandler(oldest, KeyCode.Escape, () => { calls.Add("oldest"); return true; });
			keys.RegisterKeyUpEventHandler(middle, KeyCode.Escape, onMiddle);
			keys.RegisterKeyUpEventHandler(gone, KeyCode.Escape, () => { calls.Add("gone"); return true; });
			keys.RegisterKeyUpEventHandler(newest, KeyCode.Escape, () => { calls.Add("newest"); return false; });
			Object.Destroy(gone.gameObject);

			Input.PressKey(KeyCode.Escape);
			PlayerLoop.RunFrame();
			// The press is not acted on during the frame it is made; the handlers run one frame
			// later.
			Assert.Empty(calls);
			PlayerLoop.RunFrame();
			Assert.Equal(new[] { "newest", "middle" }, calls);

			Assert.Same(middle, keys.FindKeyUpEventHandler(middle, KeyCode.Escape, onMiddle).component);
			// The key-down lookup is null because this handler was registered for key-up only.
			Assert.Null(keys.FindKeyDownEventHandler(middle, KeyCode.Escape, onMiddle));
			keys.RemoveKeyUpEventHandler(middle, KeyCode.Escape, onMiddle);
			Assert.Null(keys.FindKeyUpEventHandler(middle, KeyCode.Escape, onMiddle));
		}
	}
}

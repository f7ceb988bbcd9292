using System;
using UnityEngine;
using Xunit;

// The engine stand-in is static (one frame loop, one scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests.Framework
{
	/// <summary>Starts and ends every test on an empty frame loop.</summary>
	public abstract class FrameworkTest : IDisposable
	{
		protected FrameworkTest()
		{
			PlayerLoop.Reset();
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
		}

		protected static T Create<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}
	}

	/// <summary>A plain assembly for tests to hang children and tweens on.</summary>
	public class Plain : ZennoVik.Assemblies.Core.Base
	{
	}
}

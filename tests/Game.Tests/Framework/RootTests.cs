/*
 * Builds a TestRoot with a camera child and steps frames until it reports performed, then shows,
 * toggles and hides containers through it. A shown container is expected under the root panel. A
 * toggle is expected to take several frames while isToggling stays set. A replaced or hidden
 * container must be gone from GetContainer and destroyed.
 */
using UnityEngine;
using Xunit;
using Core = ZennoVik.Assemblies.Core;

namespace Game.Tests.Framework
{
	public class TestRoot : Core.Root<TestRoot>
	{
	}

	public class FirstContainer : Core.Container
	{
	}

	public class SecondContainer : Core.Container
	{
	}

	public class RootTests : FrameworkTest
	{
		static TestRoot CreateRoot()
		{
			var goRoot = new GameObject("Root");
			var goCamera = new GameObject("Camera");
			goCamera.AddComponent<Camera>();
			goCamera.transform.SetParent(goRoot.transform, false);
			var root = goRoot.AddComponent<TestRoot>();
			Assert.True(PlayerLoop.RunUntil(() => root.performed, 2f));
			return root;
		}

		[Fact]
		public void ShowToggleAndHideContainers()
		{
			var root = CreateRoot();
			Assert.Same(root, Core.Root.currentRoot);

			root.ShowContainer<FirstContainer>();
			Assert.True(PlayerLoop.RunUntil(() => null != root.GetContainer<FirstContainer>() && root.GetContainer<FirstContainer>().performed, 2f));
			var first = root.GetContainer<FirstContainer>();
			Assert.Same(root.rootPanel.transform, first.transform.parent);

			root.ToggleContainer<SecondContainer, FirstContainer>(null, false);
			Assert.True(root.isToggling);
			Assert.True(PlayerLoop.RunUntil(() => !root.isToggling, 2f));
			var second = root.GetContainer<SecondContainer>();
			Assert.NotNull(second);
			Assert.True(second.performed);
			Assert.Null(root.GetContainer<FirstContainer>());
			// Unity's overloaded == reports a destroyed object as null even though this reference
			// is still held.
			Assert.True(first == null);

			root.HideContainer<SecondContainer>();
			PlayerLoop.RunFrame();
			Assert.Null(root.GetContainer<SecondContainer>());
			Assert.True(second == null);
		}
	}
}

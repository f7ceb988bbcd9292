using System.Linq;
using Game.Tests.Framework;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests.Game
{
	public class ScratchD : FrameworkTest
	{
		readonly ITestOutputHelper output;
		public ScratchD(ITestOutputHelper o) { output = o; DAO.Prefs.Base.Clear(); }

		[Fact]
		public void Explore()
		{
			var root = new GameObject("Root");
			root.SetActive(false);
			var camera = new GameObject("Camera").AddComponent<Camera>();
			camera.orthographic = true;
			camera.transform.SetParent(root.transform, false);
			root.AddComponent<Assemblies.Ice.Root>();
			root.SetActive(true);
			bool ok = PlayerLoop.RunUntil(() => Assemblies.Ice.Root.instance != null && Assemblies.Ice.Root.instance.GetContainer<Assemblies.Common.Subject.Container>() != null && Assemblies.Ice.Root.instance.GetContainer<Assemblies.Common.Subject.Container>().performed, 20f);
			output.WriteLine("subject performed: " + ok + " t=" + Time.time);
			Models.Ice.Ice.instance.cupIndex = 3;
			Assemblies.Ice.Root.instance.ToggleContainer<Assemblies.Ice.Decoration.Container, Assemblies.Common.Subject.Container>(null, true, true);
			ok = PlayerLoop.RunUntil(() => Assemblies.Ice.Decoration.Container.instance != null && Assemblies.Ice.Decoration.Container.instance.performed, 20f);
			output.WriteLine("deco performed: " + ok + " t=" + Time.time);
			PlayerLoop.Run(3f);
			foreach (var c in Object.FindObjectsOfType<ZennoVik.Assemblies.Core.Base>().Take(80)) output.WriteLine(c.GetType().FullName + " " + c.name + " performed=" + c.performed);
		}
	}
}

using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;
using Core = ZennoVik.Assemblies.Core;

namespace Game.Tests.Framework
{
	public class StageProbe : Core.Base
	{
		public List<string> log = new List<string>();
		public bool resourcesReady;

		public override void BeforePrepare() { log.Add("BeforePrepare"); }

		public override void Prepare()
		{
			base.Prepare();
			log.Add("Prepare");
			// The first test expects AfterPrepare and Perform to wait until this delegate returns
			// true, so the probe stays in Prepare until the test sets resourcesReady.
			onPrepareDelegateList.Add(() => resourcesReady);
		}

		public override void AfterPrepare() { log.Add("AfterPrepare"); }

		public override IEnumerator Perform()
		{
			log.Add("Perform");
			yield return null;
			log.Add("Performed");
		}
	}

	public class HeldChild : Core.Base
	{
		public bool release;

		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => release);
		}
	}

	public class WatchingParent : Core.Base
	{
		public HeldChild child;

		public override void Prepare()
		{
			base.Prepare();
			// The second test expects these calls to keep the parent's performed flag false until
			// its HeldChild has performed, and to hold the parent's ready event until that child
			// calls Ready.
			ObserveToPerform<HeldChild>();
			ObserveToReady<HeldChild>();
		}

		public override IEnumerator Perform()
		{
			child = Instantiate<HeldChild>();
			yield break;
		}
	}

	public class AssemblyBaseTests : FrameworkTest
	{
		[Fact]
		public void StagesRunInOrderAndPrepareWaitsForItsDelegates()
		{
			var probe = Create<StageProbe>("Probe");

			PlayerLoop.Run(0.5f);
			Assert.Equal(new[] { "BeforePrepare", "Prepare" }, probe.log);
			Assert.False(probe.performed);

			probe.resourcesReady = true;
			Assert.True(PlayerLoop.RunUntil(() => probe.performed, 1f));
			Assert.Equal(new[] { "BeforePrepare", "Prepare", "AfterPrepare", "Perform", "Performed" }, probe.log);
		}

		[Fact]
		public void ParentPerformsAndReadiesOnlyWhenTheObservedChildDoes()
		{
			var parent = Create<WatchingParent>("Parent");
			var readied = false;
			parent.OnReadyAsObservable().Subscribe(_ => readied = true);

			PlayerLoop.Run(0.5f);
			Assert.NotNull(parent.child);
			Assert.False(parent.performed);

			parent.child.release = true;
			Assert.True(PlayerLoop.RunUntil(() => parent.performed, 1f));
			Assert.True(parent.child.performed);
			// The child performing is not enough to ready the parent; only the explicit
			// child.Ready() below raises the parent's ready event.
			Assert.False(readied);

			parent.child.Ready();
			Assert.True(readied);
		}

		[Fact]
		public void InstantiateBuildsTheChildUnderItsParent()
		{
			var parent = Create<Plain>("Parent");
			PlayerLoop.RunFrame();

			HeldChild seen = null;
			var child = parent.Instantiate<HeldChild>(x => {
				seen = x;
				x.position = new Vector3(10f, 20f, 0f);
				x.release = true;
			});

			Assert.Same(child, seen);
			Assert.Equal("HeldChild", child.gameObject.name);
			Assert.Same(parent.transform, child.transform.parent);
			Assert.Same(parent, child.GetParent());
			Assert.True(PlayerLoop.RunUntil(() => child.performed, 1f));
			Assert.Equal(new Vector3(10f, 20f, 0f), child.transform.localPosition);
		}
	}
}

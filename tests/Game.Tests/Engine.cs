/*
 * Each test gets a reset engine and empty PlayerPrefs; Run steps it in 1/30 s frames, Dispose
 * fails on any logged engine error, and tests run one at a time over this shared state.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// each test starts a new run of the engine stand-in
	public abstract class EngineTest : IDisposable
	{
		protected const float Frame = 1f / 30f;

		protected EngineTest()
		{
			Engine.Reset();
			Engine.PopupLayers.UnionWith(new[] { "Popup", "HUD" });
			PlayerPrefs.DeleteAll();
		}

		protected static void Run(float seconds)
		{
			// The 1e-4 margin stops float sums from adding one frame too many.
			for (float t = 0f; t < seconds - 1e-4f; t += Frame)
				Engine.Step(Frame);
		}

		protected static GameObject Part(Component owner, string field)
		{
			return owner.transform.Find(field).gameObject;
		}

		public virtual void Dispose()
		{
			Assert.Empty(Engine.Errors);
		}
	}
}

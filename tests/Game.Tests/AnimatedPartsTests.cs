using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AnimatedPartsTests : EngineTest
	{
		[Fact]
		public void EffectDestroyEndsItsObjectAfterItsSeconds()
		{
			var fx = new GameObject("Fx").AddComponent<EffectDestroy>();
			fx.sec = 0.5f;
			Run(0.4f);
			// At 0.4 s of the 0.5 s set, the object still lives. After 0.2 s more, 0.6 s in all,
			// it must be gone, so a destroy timed at 0.5 s has to land between the two checks.
			Assert.True(fx.gameObject != null);
			Run(0.2f);
			Assert.True(fx.gameObject == null);
		}

		[Fact]
		public void FxBooster1SpawnsTheNextEffectWhereItWent()
		{
			var parent = new GameObject("Board");
			var fx = new GameObject("Fx-Booster1").AddComponent<FxBooster1>();
			fx.transform.parent = parent.transform;
			fx.transform.localPosition = new Vector3(20f, -40f, 0f);
			Object.Destroy(fx.gameObject);
			// After one step, the destroyed effect must leave exactly one child under the board.
			// That child is the next effect's clone, sitting at the old effect's local position
			// (20, -40, 0).
			Run(Frame);
			Assert.Equal(1, parent.transform.childCount);
			Transform next = parent.transform.GetChild(0);
			Assert.Equal("Fx-Booster (exchangewing)3(Clone)", next.name);
			Assert.Equal(new Vector3(20f, -40f, 0f), next.localPosition);
		}

		[Fact]
		public void ShieldAttacksThenTurnsBackToDefaultAndRotatesBricks()
		{
			var shield = new GameObject("Shield").AddComponent<ShieldClass>();
			GameObject def = Part(shield, "defaultani"), attack = Part(shield, "attackani"), brick = Part(shield, "brickRoateAni");
			shield.PlayAttackAni();
			Assert.True(attack.activeSelf);
			Assert.False(def.activeSelf);
			Run(1.7f);
			// The attack is still up at 1.7 s and the default is back by 1.9 s, which puts the
			// switch back in that window.
			Assert.True(attack.activeSelf);
			Run(0.2f);
			Assert.True(def.activeSelf);
			Assert.False(attack.activeSelf);
			shield.PlayBrickRotate();
			Assert.True(brick.activeSelf);
			Assert.False(def.activeSelf);
			Run(2f);
			Assert.True(brick.activeSelf);
		}

		[Fact]
		public void ChocolateClonesThenStandsCoughsAndDisappears()
		{
			var choco = new GameObject("Choco").AddComponent<ChocoAni>();
			GameObject def = Part(choco, "defaultani"), clone = Part(choco, "cloneani"), cough = Part(choco, "coughani"), gone = Part(choco, "diappear");
			def.SetActive(false);
			clone.SetActive(false);
			Run(0.5f);
			// With both parts hidden first, the clone animation must show by 0.5 s. The default
			// must return by 1.1 s in all, hiding the clone again.
			Assert.True(clone.activeSelf);
			Assert.False(def.activeSelf);
			Run(0.6f);
			Assert.True(def.activeSelf);
			Assert.False(clone.activeSelf);
			choco.PlayCoughani();
			Assert.True(cough.activeSelf);
			Assert.False(def.activeSelf);
			Run(1.1f);
			Assert.True(def.activeSelf);
			choco.PlayDisappear();
			Assert.True(gone.activeSelf);
			Assert.False(def.activeSelf);
		}

		[Fact]
		public void BossSwitchesToTheAnimationAsked()
		{
			var boss = new GameObject("Boss").AddComponent<BossAni>();
			boss.PlayAttackAni();
			Run(Frame * 2);
			Assert.True(boss.AttackAni.activeSelf);
			Assert.False(boss.DefaultAni.activeSelf);
			Assert.False(boss.DamageAni.activeSelf);
			boss.PlayBossStunAni();
			Run(Frame * 2);
			Assert.True(boss.BossStun.activeSelf);
			Assert.False(boss.AttackAni.activeSelf);
			boss.PlayDefaultAni();
			Run(Frame * 2);
			// The stun stays shown after PlayDefaultAni, so a set isstun keeps the boss out of its
			// default until the test clears it.
			Assert.True(boss.BossStun.activeSelf);
			Assert.False(boss.DefaultAni.activeSelf);
			boss.isstun = false;
			boss.PlayMoveBossEndAni();
			Run(0.6f);
			// Once isstun is cleared, the move-end animation must be over within 0.6 s and the
			// default shown again.
			Assert.True(boss.DefaultAni.activeSelf);
			Assert.False(boss.MoveBossEnd.activeSelf);
		}
	}
}

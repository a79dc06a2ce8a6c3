/*
 * Checks that the splash scene shows its object and loads Intro after one second. Also checks that
 * the zlib Adler-32 routine gives a known checksum, returns 1 for a null buffer and chains across
 * calls.
 */
using ComponentAce.Compression.Libs.zlib;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class StartTests : EngineTest
	{
		[Fact]
		public void SplashShowsItsObjectAndLoadsIntroAfterOneSecond()
		{
			Engine.LoadScene("Splash");
			var splash = new GameObject("SplashManager").AddComponent<SplashManager>();
			GameObject shown = Part(splash, "masangsplash");
			shown.SetActive(false);
			Run(0.9f);
			Assert.True(shown.activeSelf);
			Assert.Equal("Splash", SceneManager.GetActiveScene().name);
			Run(0.2f);
			Assert.Equal("Intro", SceneManager.GetActiveScene().name);
			// Unity's overloaded == makes a destroyed component compare equal to null, so the
			// splash manager must be gone along with its scene.
			Assert.True(splash == null);
		}

		[Fact]
		public void Adler32OfKnownBytes()
		{
			var adler = new Adler32();
			byte[] bytes = Encoding.ASCII.GetBytes("Wikipedia");
			Assert.Equal(0x11E60398L, adler.adler32(1L, bytes, 0, bytes.Length));
			Assert.Equal(1L, adler.adler32(7L, null, 0, 0));
			// 6000 bytes runs past the 5552 bytes zlib's Adler-32 sums before reducing modulo
			// 65521. The checksum of the first 100 bytes, fed back as the start value, must carry
			// on to the same total.
			byte[] many = new byte[6000];
			for (int i = 0; i < many.Length; i++)
				many[i] = (byte)(i * 7);
			long whole = adler.adler32(1L, many, 0, many.Length);
			Assert.Equal(whole, adler.adler32(adler.adler32(1L, many, 0, 100), many, 100, many.Length - 100));
		}
	}
}

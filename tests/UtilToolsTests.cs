/*
 * Unit-tests UtilTools helpers on bare objects and temp files rather than on a loaded scene. xUnit
 * makes a new instance for each test, so every test starts with a reset engine, Random seeded with
 * 3, and its own temp folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using BriveLix;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UtilToolsTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "util-" + Guid.NewGuid().ToString("N"));

		public UtilToolsTests() { Engine.Reset(); UnityEngine.Random.InitState(3); }
		public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

		[Fact]
		public void HelpersWorkOnObjectsAndFiles()
		{
			var root = new GameObject("root");
			var child = new GameObject("child");
			child.transform.parent = root.transform;
			// The child is inactive, so the layer and tag checks show that both helpers reach
			// inactive children.
			child.SetActive(false);
			UtilTools.ChangeLayer(root, 5);
			UtilTools.ChangeTag(root.transform, "Player");
			Assert.Equal(5, child.layer);
			Assert.Equal("Player", child.tag);

			child.transform.localPosition = new Vector3(3, 4, 5);
			UtilTools.ResetTransform(child);
			Assert.Equal(root.transform.position, child.transform.position);
			// The copy of the inactive child is active, has no (Clone) suffix and becomes root's
			// second child.
			var copy = UtilTools.Instantiate(child, root.transform);
			Assert.Equal("child", copy.name);
			Assert.True(copy.activeSelf);
			Assert.Equal(2, root.transform.childCount);

			var animator = root.AddComponent<Animator>();
			animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Run", length = 1.5f } } };
			animator.Play("Run");
			Assert.True(UtilTools.CheckCurrentAnimationStateName(root, "Run"));
			Assert.Equal("Run", UtilTools.GetCurrentAnimationClipName(root));
			Assert.Equal(1.5f, UtilTools.GetAnimationClipLength(root, "Run"));

			var source = root.AddComponent<AudioSource>();
			UtilTools.PlaySound(source, AudioClip.Create("a", 44100, 1, 44100, false));
			Assert.True(source.isPlaying);

			string file = dir + "/a/b.txt";
			UtilTools.WriteLineText(file, "one");
			UtilTools.WriteLineText(file, "two");
			// Each WriteLineText call appends a line and creates folder a if needed. Carriage
			// returns are stripped so either line ending passes.
			Assert.Equal("one\ntwo\n", UtilTools.ReadText(file).Replace("\r", ""));
			UtilTools.DeleteFile(file);
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void RandomListsNeverRepeat()
		{
			var four = UtilTools.GetRandomIntList(0, 9, 4);
			Assert.Equal(4, four.Distinct().Count());
			Assert.All(four, v => Assert.InRange(v, 0, 9));
			// Without a count, every value from 3 to 6 comes back once. Asking for 3 distinct
			// values from the two in 0..1 throws.
			Assert.Equal(new[] { 3, 4, 5, 6 }, UtilTools.GetRandomIntList(3, 6).OrderBy(v => v));
			Assert.Throws<ArgumentOutOfRangeException>(() => UtilTools.GetRandomIntList(0, 1, 3));
			Assert.All(Enumerable.Range(0, 50).Select(_ => UtilTools.Random(1, 2)), v => Assert.InRange(v, 1, 2));
		}

		[Fact]
		public void StartPositionCentresTheRow()
		{
			// The expected values fit -(count - 1) × gap / 2: 4 items start at -3 and 3 items at
			// -2, but 0 items expect 0 rather than 1.
			Assert.Equal(-3f, UtilTools.GetStartPosition(4, 2));
			Assert.Equal(-2f, UtilTools.GetStartPosition(3, 2));
			Assert.Equal(0f, UtilTools.GetStartPosition(0, 2));
		}

		[Fact]
		public void BitFlagsAreOneBased()
		{
			// Bits run from 1 to 8. Bit 3 is 4, so 1 | 4 = 5, and 5 without it is 1. Bit 8 is 128,
			// which 127 lacks.
			Assert.Equal(5, UtilTools.FlagByte(1, 3, true));
			Assert.Equal(1, UtilTools.FlagByte(5, 3, false));
			Assert.True(UtilTools.GetByteFlag(128, 8));
			Assert.False(UtilTools.GetByteFlag(127, 8));
			Assert.Throws<ArgumentOutOfRangeException>(() => UtilTools.FlagByte(0, 9, true));
			Assert.Throws<ArgumentOutOfRangeException>(() => UtilTools.GetByteFlag(0, 0));
		}

		[Fact]
		public void WriteCoverReplaceAndRead()
		{
			string file = dir + "/x/y.txt";
			UtilTools.WriteText(file, "a\nb\nc");
			UtilTools.WriteText(file, "d");
			Assert.Equal("a\nb\ncd", UtilTools.ReadText(file));
			UtilTools.ReplaceText(file, 2, "B");
			Assert.Equal("a\nB\ncd", UtilTools.ReadText(file));
			UtilTools.WriteText(file, "new", true);
			Assert.Equal("new", UtilTools.ReadText(file));
			Assert.Equal(string.Empty, UtilTools.ReadText(dir + "/missing.txt"));
			Assert.Contains(Engine.Log, l => l.StartsWith("Error") && l.Contains("missing.txt"));
		}

		[Fact]
		public void DirectionsTurnAboutTheObjectsUp()
		{
			var go = new GameObject("eye");
			// With no rotation, 90 gives +x. After a 90° roll about z, the same angle gives +y.
			Vector3 right = UtilTools.GetDirection(go, 90);
			Assert.Equal(1f, right.x, 4);
			Assert.Equal(0f, right.z, 4);
			go.transform.localEulerAngles = new Vector3(0, 0, 90);
			Assert.Equal(1f, UtilTools.GetDirection(go, 90).y, 4);
			Assert.Equal(90f, UtilTools.GetLookAtEuler(go.transform, new Vector3(5, 0, 0)).y, 3);
			Assert.Equal(Vector3.zero, UtilTools.GetLookAtEuler(go.transform, Vector3.zero));
		}

		[Fact]
		public void SecondsToMinutes()
		{
			// Minutes are not wrapped into hours (3700 s is 61:40), and seconds are padded to two
			// digits.
			Assert.Equal("2:05", UtilTools.Second2Minute(125));
			Assert.Equal("61:40", UtilTools.Second2Minute(3700));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One thread runs the fixture and every test, so the game's GL context stays current for the draws.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace BalanceGame.Tests
{
	/// <summary>
	/// The one Game1 of the run, created as Program creates it; its first frame runs Initialize,
	/// LoadContent, Update and Draw. A second Game1 would fail to get an OpenAL context.
	/// </summary>
	public class GameFixture
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		public readonly Game1 Game = new Game1();
		public readonly Vector2 StartBall;
		public readonly Vector2[] StartBugs;

		public GameFixture()
		{
			Game.RunOneFrame();
			StartBall = Get<Vector2>("BallPosition");
			StartBugs = (Vector2[])Get<Vector2[]>("BugPosition").Clone();
		}

		public T Get<T>(string field)
		{
			return (T)typeof(Game1).GetField(field, Private).GetValue(Game);
		}

		public void Set(string field, object value)
		{
			typeof(Game1).GetField(field, Private).SetValue(Game, value);
		}

		/// <summary>
		/// Holds the given arrow keys (read by the accelerometer stand-in) through one Update at
		/// the given total game time.
		/// </summary>
		public void Step(double seconds, params Keys[] held)
		{
			MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
			setKeys.Invoke(null, new object[] { new List<Keys>(held) });
			try
			{
				typeof(Game1).GetMethod("Update", Private).Invoke(Game, new object[] { new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.Zero) });
			}
			finally
			{
				setKeys.Invoke(null, new object[] { new List<Keys>() });
			}
		}
	}

	public class GameTests : IClassFixture<GameFixture>
	{
		readonly GameFixture F;

		public GameTests(GameFixture fixture)
		{
			F = fixture;
		}

		Vector2 Ball
		{
			get { return F.Get<Vector2>("BallPosition"); }
		}

		int BallWidth
		{
			get { return F.Get<Texture2D>("BallTexture").Width; }
		}

		void AssertOnScreenClearOfBall(Vector2[] bugs, Vector2 ball)
		{
			Texture2D bug = F.Get<Texture2D>("BugRedTexture");
			Texture2D ballTexture = F.Get<Texture2D>("BallTexture");
			Rectangle ballRect = new Rectangle((int)ball.X, (int)ball.Y, ballTexture.Width, ballTexture.Height);
			foreach (Vector2 position in bugs)
			{
				Rectangle bugRect = new Rectangle((int)position.X, (int)position.Y, bug.Width, bug.Height);
				Assert.True(new Rectangle(0, 0, 800, 480).Contains(bugRect), "bug off screen at " + position);
				Assert.False(ballRect.Intersects(bugRect), "bug on the ball at " + position);
			}
		}

		[Fact]
		public void StartCentresTheBallAndPlacesBothBugsClearOfIt()
		{
			PresentationParameters screen = F.Game.GraphicsDevice.PresentationParameters;
			Assert.Equal(800, screen.BackBufferWidth);
			Assert.Equal(480, screen.BackBufferHeight);
			Texture2D ball = F.Get<Texture2D>("BallTexture");
			Assert.Equal(new Vector2(400 - ball.Width / 2, 240 - ball.Height / 2), F.StartBall);
			AssertOnScreenClearOfBall(F.StartBugs, F.StartBall);
		}

		[Fact]
		public void ArrowKeysRollTheBallTenPixelsAnUpdateUpToTheEdges()
		{
			F.Set("BallPosition", new Vector2(300, 200));
			F.Step(0, Keys.Left);
			Assert.Equal(new Vector2(290, 200), Ball);
			F.Step(0, Keys.Up);
			Assert.Equal(new Vector2(290, 190), Ball);

			F.Set("BallPosition", new Vector2(0, 200));
			F.Step(0, Keys.Left);
			Assert.Equal(new Vector2(0, 200), Ball);
			F.Set("BallPosition", new Vector2(800 - BallWidth, 200));
			F.Step(0, Keys.Right);
			Assert.Equal(new Vector2(800 - BallWidth, 200), Ball);
		}

		[Fact]
		public void ABugWhollyInsideTheBallIsCaughtAndTwoCaughtBringTwoNew()
		{
			Vector2[] bugs = F.Get<Vector2[]>("BugPosition");
			int score = F.Get<int>("Score");
			F.Set("BallPosition", new Vector2(300, 200));
			bugs[0] = new Vector2(310, 210);
			// Overlaps the ball's right edge without lying inside it.
			bugs[1] = new Vector2(300 + BallWidth - 10, 210);
			F.Step(0);
			Assert.Equal(-100, bugs[0].Y);
			Assert.Equal(new Vector2(300 + BallWidth - 10, 210), bugs[1]);
			Assert.Equal(score + 1, F.Get<int>("Score"));
			Assert.Equal(SoundState.Playing, F.Get<SoundEffectInstance>("BugEraseInstance").State);

			bugs[1] = new Vector2(320, 220);
			// ShowBug places at random, so the pair is caught again and again: no new bug may land on the ball.
			for (int i = 1; i <= 100; i++)
			{
				F.Step(0);
				Assert.Equal(score + 2 * i, F.Get<int>("Score"));
				AssertOnScreenClearOfBall(bugs, Ball);
				bugs[0] = new Vector2(310, 210);
				bugs[1] = new Vector2(320, 220);
			}
		}

		[Fact]
		public void AfterAMinuteTheGameIsOverAndTheBallFreezes()
		{
			try
			{
				F.Set("BallPosition", new Vector2(300, 200));
				F.Step(30);
				Assert.Equal(TimeSpan.FromSeconds(30), F.Get<TimeSpan>("CurrentGameTime"));
				Assert.False(F.Get<bool>("GameOverFlag"));

				F.Step(61);
				Assert.True(F.Get<bool>("GameOverFlag"));
				F.Step(62, Keys.Left);
				Assert.Equal(new Vector2(300, 200), Ball);
				F.Game.RunOneFrame();
			}
			finally
			{
				F.Set("GameOverFlag", false);
			}
		}
	}
}

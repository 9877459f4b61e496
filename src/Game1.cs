#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Devices.Sensors;
#endregion

namespace BalanceGame
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class Game1 : Microsoft.Xna.Framework.Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		Texture2D BallTexture;
		Texture2D BugRedTexture;
		Texture2D BugBlueTexture;
		Accelerometer MyAccelerometer=null;
		Vector2 BallPosition=new Vector2();
		Vector2[] BugPosition=new Vector2[2];
		SoundEffect BugErase;
		SoundEffectInstance BugEraseInstance;
		int Score=0;
		TimeSpan StartGameTime;
		bool GameOverFlag=false;
		TimeSpan CurrentGameTime;
		SpriteFont SFont;

		public Game1()
		{
			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft;
			graphics.PreferredBackBufferHeight = 480;
			graphics.PreferredBackBufferWidth = 800;
			// 333333 ticks is about 33.3 ms, giving roughly 30 updates per second.
			TargetElapsedTime = TimeSpan.FromTicks(333333);
			InactiveSleepTime = TimeSpan.FromSeconds(1);
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			MyAccelerometer = new Accelerometer();
			MyAccelerometer.Start();
			base.Initialize();
		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch(GraphicsDevice);

			BallTexture = Content.Load<Texture2D>("ball");
			BugRedTexture = Content.Load<Texture2D>("bugred");
			BugBlueTexture = Content.Load<Texture2D>("bugblue");
			// This centres the ball on the 800 by 480 back buffer; ShowBug reads BallPosition, so
			// the ball must be placed first.
			BallPosition.X=400-BallTexture.Width/2;
			BallPosition.Y=240-BallTexture.Height/2;
			ShowBug();
			BugErase = Content.Load<SoundEffect>("recycle");
			BugEraseInstance = BugErase.CreateInstance();
			BugEraseInstance.Volume=0.8f;
			SFont=Content.Load<SpriteFont>("SpriteFont1");
		}
		void ShowBug()
		{
			int i,rx,ry;
			Rectangle BallRect=new Rectangle((int)BallPosition.X,(int)BallPosition.Y,BallTexture.Width,BallTexture.Height);
			Rectangle BugRect=new Rectangle(0,0,BugRedTexture.Width,BugRedTexture.Height);
			// A new Random is seeded from the clock on every call.
			Random rnd = new Random();
			for(i=0;i<2;i++)
			{
				do
				{
					// Red bug dimensions are used for both bugs, so the blue texture is assumed to
					// be the same size to stay inside the 800 by 480 screen.
					rx=rnd.Next(800-BugRedTexture.Width);
					ry=rnd.Next(480-BugRedTexture.Height);
					BugRect.X=rx;
					BugRect.Y=ry;
				}while(BallRect.Intersects(BugRect));
				BugPosition[i].X=rx;
				BugPosition[i].Y=ry;
			}
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent()
		{
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			// Allows the game to exit
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed) this.Exit();
			MoveBall();
			CheckForCollision();
			// StartGameTime is never assigned, so it stays zero and the one-minute countdown runs
			// from game start; the result goes negative once a minute has passed.
			CurrentGameTime = new TimeSpan(0, 1, 0) - (gameTime.TotalGameTime - StartGameTime);
			if (CurrentGameTime.CompareTo(TimeSpan.Zero) < 0) GameOverFlag = true;
			base.Update(gameTime);
		}
		void MoveBall()
		{
			// After game over the ball freezes, but collisions are still checked.
			if(GameOverFlag)return;
			double ax=MyAccelerometer.CurrentValue.Acceleration.Y;
			double ay=MyAccelerometer.CurrentValue.Acceleration.X;
			// The accelerometer's Y axis drives screen X and its X axis drives screen Y because
			// the display is fixed to LandscapeLeft; a reading of 0.5 g moves the ball 10 pixels
			// per update.
			BallPosition.X-=(int)(ax*20);
			BallPosition.Y-=(int)(ay*20);
			if(BallPosition.X<0)BallPosition.X=0;
			if(BallPosition.X>(800-BallTexture.Width))BallPosition.X=800-BallTexture.Width;
			if(BallPosition.Y<0)BallPosition.Y=0;
			if(BallPosition.Y>(480-BallTexture.Height))BallPosition.Y=480-BallTexture.Height;
		}
		void CheckForCollision()
		{
			Rectangle BallRect=new Rectangle((int)BallPosition.X,(int)BallPosition.Y,BallTexture.Width,BallTexture.Height);
			Rectangle BugRedRect = new Rectangle((int)BugPosition[0].X, (int)BugPosition[0].Y, BugRedTexture.Width, BugRedTexture.Height);
			Rectangle BugBlueRect = new Rectangle((int)BugPosition[1].X, (int)BugPosition[1].Y, BugBlueTexture.Width, BugBlueTexture.Height);
			// Contains needs the whole bug rectangle inside the ball rectangle, so the bug is
			// caught only when the ball fully covers it.
			if (BallRect.Contains(BugRedRect))
			{
				// Moving the bug off screen both hides it in Draw and stops it from being caught
				// again on the next update.
				BugPosition[0].Y=-100;
				BugEraseInstance.Play();
				Score++;
			}
			if (BallRect.Contains(BugBlueRect))
			{
				BugPosition[1].Y = -100;
				BugEraseInstance.Play();
				Score++;
			}
			// A Y of -100 marks a caught bug; both must be marked before new bugs are placed, so
			// catching one leaves the other on screen.
			if (BugPosition[0].Y == -100 && BugPosition[1].Y == -100) ShowBug();
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.CornflowerBlue);

			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
			// Only bugs with a non-negative Y are drawn, which hides the ones already caught.
			if(BugPosition[0].Y>=0)spriteBatch.Draw(BugRedTexture,BugPosition[0],Color.White);
			if(BugPosition[1].Y>=0)spriteBatch.Draw(BugBlueTexture,BugPosition[1],Color.White);
			spriteBatch.Draw(BallTexture,BallPosition,Color.White);
			if (!GameOverFlag)
			{
				spriteBatch.DrawString(SFont, String.Format("Score:{0}  Time:{1:0.0}", Score, CurrentGameTime.TotalSeconds), Vector2.Zero, Color.Brown);
			}
			else
			{
				spriteBatch.DrawString(SFont, "GAME OVER", new Vector2(360, 190), Color.Red);
				spriteBatch.DrawString(SFont, "Score:" + Score.ToString(), new Vector2(360, 220), Color.DarkBlue);
			}
			spriteBatch.End();

			base.Draw(gameTime);
		}
	}
}

using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Devices.Sensors;


namespace BalanceGame.Earlier
{
    /// <summary>
    /// An earlier repeat of the main type (no score, sound or timer); the game starts BalanceGame.Game1.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Width of the back buffer
        /// </summary>
        const int WINDOW_WIDTH = 800;

        /// <summary>
        /// Height of the back buffer
        /// </summary>
        const int WINDOW_HEIGHT = 480;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Textures of the ball and the bugs
        /// </summary>
        Texture2D BallTexture;
        Texture2D BugRedTexture;
        Texture2D BugBlueTexture;

        /// <summary>
        /// Accelerometer used to move the ball
        /// </summary>
        Accelerometer MyAccelerometer;

        /// <summary>
        /// Position of the BallTexture
        /// </summary>
        Vector2 BallPosition;

        /// <summary>
        /// Position of the Bugs
        /// </summary>
        Vector2[] BugPosition = new Vector2[2];

        public Game1()
        {
            BallPosition = new Vector2();
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft;

            graphics.PreferredBackBufferHeight = WINDOW_HEIGHT;
            graphics.PreferredBackBufferWidth = WINDOW_WIDTH;

            // 333333 ticks of 100 ns is about 33.3 ms, so Update runs about 30 times per second;
            // the per-frame ball step in MoveBall is tuned to this rate.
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
            // Started before the first Update, since MoveBall reads CurrentValue every frame.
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

            //Load the textures
            BallTexture = Content.Load<Texture2D>("ball");
            BugRedTexture = Content.Load<Texture2D>("bugred");
            BugBlueTexture = Content.Load<Texture2D>("bugblue");

            //initializes the BallPosition        
            BallPosition.X = 400 - BallTexture.Width / 2;
            // Centers the ball in the 800 by 480 window; this must follow texture loading because
            // it reads the ball's size.
            BallPosition.Y = 240 - BallTexture.Height / 2;
            // Bugs are placed here, after the ball has its start position, so the first bugs do
            // not cover it.
            ShowBug();

        }

        private void ShowBug()
        {
            int i, x, y;

            // Create Rectangle instance of the ball
            Rectangle ball = new Rectangle((int)BallPosition.X, (int)BallPosition.Y, BallTexture.Width, BallTexture.Height);
            // Only Width and Height of this rectangle matter; X and Y are overwritten on each try.
            Rectangle bug = new Rectangle(0, 0, BugRedTexture.Width, BugRedTexture.Height);
            // Setup a random number generator
            Random rnd = new Random();

            // Move the two bugs to acceptable new positions
            // The x and y variables hold the top left corner of
            // the bug

            // Move two bugs
            for (i = 0; i < 2; i++)
            {

                // Loop until we find an acceptable location to set the bug, which is not colliding with the ball
                do
                {
                    // New random position is within bounds of window
                    x = rnd.Next(WINDOW_WIDTH - BugRedTexture.Width);
                    // Random.Next's bound is exclusive, so the bug's top left ends up at most one
                    // texture size from the far edge and the bug stays fully on screen. The red
                    // texture size is used for both bugs, so the blue bug stays on screen only if
                    // it is no larger.
                    y = rnd.Next(WINDOW_HEIGHT - BugRedTexture.Height);

                    // Set the new Bug Rectangle values
                    bug.X = x;
                    // The loop retries until the bug misses the ball; it ends only while the ball
                    // leaves some free area of the window.
                    bug.Y = y;

                } while (ball.Intersects(bug));

                // Set the bug on the screen
                BugPosition[i].X = x;
                // Both bugs are placed afresh, which also clears the -100 sentinel; the two bugs
                // may overlap each other.
                BugPosition[i].Y = y;

            }

        }


        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            //this is where you unload any content that you have specialized in loading
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //Checks if the player has selected the Back button
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                // if so, exits the program
                this.Exit();


            //Move the ball based on the phone's movements in 3 space
            MoveBall();
            // See if any bugs were hit by the ball
            CheckForCollision();

            //call base.Update method
            base.Update(gameTime);
        }

        /// <summary>
        /// This method moves the ball according to the accelerometer
        /// and keeps it inside the window
        /// </summary>
        private void MoveBall()
        {
            // Get the acceleration
            double AccelerationY = MyAccelerometer.CurrentValue.Acceleration.Y;
            double AccelerationX = MyAccelerometer.CurrentValue.Acceleration.X;

            //move the ball
            BallPosition.X -= (int)(AccelerationY * 20);
            // Axes are swapped and negated because the screen is fixed to LandscapeLeft while the
            // accelerometer reports in portrait device axes. A reading of 0.5 g moves the ball 10
            // pixels this frame; the cast truncates, so readings under 0.05 g leave the ball
            // still.
            BallPosition.Y -= (int)(AccelerationX * 20);


            // See if the ball is out of bounds
            if (BallPosition.X < 0)
                BallPosition.X = 0;
            // Clamping keeps the whole ball inside the back buffer, so X stays within 0 to
            // WINDOW_WIDTH minus the ball width.
            if (BallPosition.X > WINDOW_WIDTH - BallTexture.Width)
                BallPosition.X = WINDOW_WIDTH - BallTexture.Width;
            if (BallPosition.Y < 0)
                BallPosition.Y = 0;
            if (BallPosition.Y > WINDOW_HEIGHT - BallTexture.Height)
                BallPosition.Y = WINDOW_HEIGHT - BallTexture.Height;
        }

        /// <summary>
        /// This method checks whether the ball rectangle contains the bugs' rectangles,
        /// hides the bugs that were hit and calls ShowBug() once both are hit
        /// </summary>
        private void CheckForCollision()
        {
            // Create rectangle instances for the ball and two bugs
            Rectangle ball = new Rectangle(
                (int)BallPosition.X, (int)BallPosition.Y, BallTexture.Width, BallTexture.Height);
            Rectangle red = new Rectangle(
                (int)BugPosition[0].X, (int)BugPosition[0].Y, BugRedTexture.Width, BugRedTexture.Height);
            Rectangle blue = new Rectangle(
                (int)BugPosition[1].X, (int)BugPosition[1].Y, BugBlueTexture.Width, BugBlueTexture.Height);

        // Contains, not Intersects, so a bug counts as caught only when its whole rectangle lies
        // inside the ball's; this needs the ball to be at least as large as the bug.
        if (ball.Contains(red))
        {
            // -100 is a sentinel meaning "caught": Draw skips any bug with negative Y and
            // CheckForCollision waits for both to hold it. A bug already at -100 cannot be caught
            // again because its rectangle lies above the screen.
            BugPosition[0].Y = -100;
        }
        if(ball.Contains(blue))
        {
            BugPosition[1].Y = -100;
        }

            // Show new bugs once both have been hit
            if (BugPosition[0].Y == -100 && BugPosition[1].Y == -100)
                ShowBug();
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clear the backbuffer
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // Start drawing
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Draw Bugs
            if (BugPosition[0].Y >= 0)
                spriteBatch.Draw(BugRedTexture, BugPosition[0], Color.White);

            // Draws a bug only while it has not been caught.
            if (BugPosition[1].Y >= 0)
                spriteBatch.Draw(BugBlueTexture, BugPosition[1], Color.White);     

            //Draw the Ball
                spriteBatch.Draw(BallTexture, BallPosition, Color.White);


            // Stop drawing
            spriteBatch.End();

            //call base.Draw
            base.Draw(gameTime);
        }
    }
}

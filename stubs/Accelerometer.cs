// Stand-in for Microsoft.Devices.Sensors, the phone's accelerometer (a device), with only what Game1 calls.
// Its reading comes from the keyboard: each held arrow key gives half a g on its axis, Left/Right on
// Acceleration.Y and Up/Down on Acceleration.X, signed so that Left rolls the ball left and Up rolls it up.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Devices.Sensors
{
	public struct AccelerometerReading
	{
		public Vector3 Acceleration;
	}

	public class Accelerometer
	{
		bool Started=false;

		public void Start()
		{
			Started=true;
		}

		public AccelerometerReading CurrentValue
		{
			get
			{
				AccelerometerReading reading=new AccelerometerReading();
				if(!Started)return reading;
				KeyboardState keys=Keyboard.GetState();
				if(keys.IsKeyDown(Keys.Left))reading.Acceleration.Y+=0.5f;
				if(keys.IsKeyDown(Keys.Right))reading.Acceleration.Y-=0.5f;
				if(keys.IsKeyDown(Keys.Up))reading.Acceleration.X+=0.5f;
				if(keys.IsKeyDown(Keys.Down))reading.Acceleration.X-=0.5f;
				return reading;
			}
		}
	}
}

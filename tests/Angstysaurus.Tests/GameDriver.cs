using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace Angstysaurus.Tests
{
    /// <summary>
    /// Runs the real Game1 with its real content in a window under Xvfb, one game per test, all on
    /// the one test thread that SDL and GL were started on. Clicks go through the X server with
    /// xdotool; Update, Draw and the private fields are reached by reflection.
    /// </summary>
    public abstract class GameDriver : IDisposable
    {
        const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        protected readonly Game1 game = new Game1();

        /// <summary>
        /// A Random whose rolls the test picks: Next(max) answers roll(max).
        /// </summary>
        protected class Dice : Random
        {
            readonly Func<int, int> roll;

            public Dice(Func<int, int> roll)
            {
                this.roll = roll;
            }

            public override int Next(int maxValue)
            {
                return roll(maxValue);
            }
        }

        protected T Get<T>(string field)
        {
            return (T)typeof(Game1).GetField(field, Hidden).GetValue(game);
        }

        protected void Set(string field, object value)
        {
            typeof(Game1).GetField(field, Hidden).SetValue(game, value);
        }

        /// <summary>
        /// The values of several int fields, in the order named.
        /// </summary>
        protected int[] Ints(params string[] fields)
        {
            return Array.ConvertAll(fields, field => Get<int>(field));
        }

        protected int Screen
        {
            get { return Get<int>("screen"); }
            set { Set("screen", value); }
        }

        protected void Update()
        {
            typeof(Game1).GetMethod("Update", Hidden).Invoke(game, new object[] { new GameTime() });
        }

        protected void Draw()
        {
            typeof(Game1).GetMethod("Draw", Hidden).Invoke(game, new object[] { new GameTime() });
        }

        /// <summary>
        /// Moves the pointer to window coordinates and runs one frame.
        /// </summary>
        protected void Hover(int x, int y)
        {
            Mouse.SetPosition(x, y);
            Update();
        }

        /// <summary>
        /// Presses the left button at window coordinates for one frame, then lets it go for one more.
        /// The X server lets go of a button that xdotool pressed once xdotool quits, so xdotool
        /// keeps running until the press frame is over. SDL reads the X pointer's buttons again
        /// only after it hears of a move, so each change is followed by a move there and back.
        /// </summary>
        protected void Click(int x, int y)
        {
            const string wiggle = " mousemove_relative 1 0 mousemove_relative -- -1 0";
            Mouse.SetPosition(x, y);
            using (Process xdotool = Process.Start("xdotool", "mousedown 1" + wiggle + " sleep 30"))
            {
                WaitFor(ButtonState.Pressed);
                Update();
                xdotool.Kill();
                xdotool.WaitForExit();
            }
            using (Process xdotool = Process.Start("xdotool", "mouseup 1" + wiggle))
            {
                xdotool.WaitForExit();
            }
            WaitFor(ButtonState.Released);
            Update();
        }

        /// <summary>
        /// Waits until SDL sees the left button in the given state, reading the X server's news
        /// with SDL_PumpEvents.
        /// </summary>
        static void WaitFor(ButtonState state)
        {
            for (int tries = 0; tries < 200 && Mouse.GetState().LeftButton != state; tries++)
            {
                Thread.Sleep(10);
                SDL_PumpEvents();
            }
        }

        [DllImport("libSDL2-2.0.so.0")]
        static extern void SDL_PumpEvents();

        /// <summary>
        /// Books slot 0 with an activity code and runs the first frame of the day, where that slot
        /// takes effect.
        /// </summary>
        protected void PlaySlot(int code, Random rand)
        {
            Set("rand", rand);
            Get<int[]>("activitiesChosen")[0] = code;
            Get<bool[]>("activityBooked")[0] = true;
            Screen = 4;
            Update();
        }

        /// <summary>
        /// Stops the song first, so the next game's song does not get the source of one still
        /// playing. MonoGame deletes a disposed game's GL context only in a later game's Run loop,
        /// when the X connection it was made on is closed, so that context is dropped.
        /// </summary>
        public void Dispose()
        {
            MediaPlayer.Stop();
            game.Dispose();
            List<IntPtr> contexts = (List<IntPtr>)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            contexts.Clear();
        }
    }
}

/*
 * Checks the game's behaviour end to end: screen flow, the activity picker, how a booked slot
 * changes angst, energy, money and the relationship, day events, game over and the endings. Each
 * test gets a fresh Game1 from GameDriver. A test first sets private fields, the random source or
 * the screen number, then runs frames with Update or Click and reads the fields back. The screen
 * numbers the asserts use are 0 for the title, 2 for the planner, 3 for the picker and 4 for a day
 * being played. QuitTest instead runs the real game loop with a virtual SDL pad.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Angstysaurus.Tests
{
    /// <summary>
    /// One test a job of the game, then the rules a played-out slot follows. Coordinates are the
    /// spots Game1 draws its buttons at.
    /// </summary>
    public class GameTests : GameDriver
    {
        /// <summary>
        /// These are window pixels. Slots and the Go button share the column at x 535. The picker
        /// has three columns: jobs, hobbies and miscellaneous.
        /// </summary>
        const int SlotX = 535, GoX = 535, GoY = 440, JobX = 115, HobbyX = 315, MiscX = 515;

        /// <summary>
        /// Slot rows are 50 pixels apart, starting at 240. Slot 3 is at 390, so Go at 440 sits just
        /// below it.
        /// </summary>
        static int SlotY(int slot)
        {
            return 240 + slot * 50;
        }

        /// <summary>
        /// Picker rows are 45 pixels apart, starting at 85. For example, row 3 is at 220 and row 7
        /// at 400.
        /// </summary>
        static int RowY(int row)
        {
            return 85 + row * 45;
        }

        public GameTests()
        {
            // Runs one frame so the game is set up and its content is loaded before a test touches
            // its fields.
            game.RunOneFrame();
        }

        [Fact]
        public void StartShowsTitlePlaysSongAndDrawsEveryScreen()
        {
            Assert.Equal(0, Screen);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(new Point(640, 480), game.GraphicsDevice.Viewport.Bounds.Size);
            // Gives the screens that print a girlfriend, an illness or the day count something to
            // show. The test passes if no Draw throws.
            Set("hasgirlFriend", true);
            Set("girlfriendName", "Gladys");
            Set("isSick", true);
            Set("diseaseName", "Cold");
            Set("day", 30);
            for (int screen = 0; screen <= 12; screen++)
            {
                Screen = screen;
                Draw();
            }
        }

        [Fact]
        public void ClicksLeadFromTitleThroughIntroToPlanner()
        {
            // Hovering alone must leave the title up; only a full click moves on.
            Hover(320, 240);
            Assert.Equal(0, Screen);
            Click(320, 240);
            Assert.Equal(1, Screen);
            Click(320, 240);
            Assert.Equal(2, Screen);
        }

        [Fact]
        public void PickerDescribesAndBooksTheActivityForTheClickedSlot()
        {
            Screen = 2;
            // Clicking slot 2 opens the picker and records which slot it is filling.
            Click(SlotX, SlotY(2));
            Assert.Equal(3, Screen);
            Assert.Equal(2, Get<int>("timeSelected"));
            Hover(JobX, RowY(3));
            Assert.Equal("Angst: 30 Energy: -35 Money: 45", Get<string>("descriptorText"));
            Hover(HobbyX, RowY(7));
            Assert.Equal("Angst: -80 Energy: -55 Money: -110", Get<string>("descriptorText"));
            Hover(MiscX, RowY(0));
            Assert.Equal("Angst: 8 Energy: 75 Money: 0", Get<string>("descriptorText"));
            // Clicking a row books it for the chosen slot and goes back to the planner.
            Click(JobX, RowY(3));
            Assert.Equal(2, Screen);

            Click(SlotX, SlotY(0));
            Click(HobbyX, RowY(1));
            Click(SlotX, SlotY(1));
            Click(MiscX, RowY(0));
            Click(SlotX, SlotY(3));
            // Without a girlfriend this row does not book, so the picker stays open.
            Click(MiscX, RowY(1));
            Assert.Equal(3, Screen);
            // The text and booking of this row depend on hasgirlFriend. Its numbers match the date
            // rule checked in SlotRulesForEnergyAndRelationship.
            Set("hasgirlFriend", true);
            Hover(MiscX, RowY(1));
            Assert.Equal("Angst: 20 Energy: -30 Money: -30", Get<string>("descriptorText"));
            Click(MiscX, RowY(1));
            Assert.Equal(2, Screen);
            // The codes fit job rows at 0 to 7, hobbies from 8 and miscellaneous from 16. For
            // example, hobby row 1 gives 9 and misc row 1 gives 17.
            Assert.Equal(new[] { 9, 16, 3, 17 }, Get<int[]>("activitiesChosen"));
            Assert.Equal(new[] { true, true, true, true }, Get<bool[]>("activityBooked"));
        }

        [Fact]
        public void GoWithASlotUnbookedWarnsThenReturnsToPlanner()
        {
            Screen = 2;
            // With slot 2 unbooked, Go shows the warning screen 5. Another click at the same spot
            // goes back to the planner.
            Set("activityBooked", new[] { true, true, false, true });
            Click(GoX, GoY);
            Assert.Equal(5, Screen);
            Click(GoX, GoY);
            Assert.Equal(2, Screen);
        }

        [Fact]
        public void GoPlaysEachSlotOnceThenShowsTheNewDay()
        {
            // Every roll is 0, so no random day event fires.
            Set("rand", new Dice(max => 0));
            Set("activitiesChosen", new[] { 0, 8, 1, 16 });
            Set("activityBooked", new[] { true, true, true, true });
            Screen = 2;
            Click(GoX, GoY);
            Assert.Equal(4, Screen);
            // Slot 0 (code 0) has already been played from the start values 50, 100, 0: angst +5,
            // energy −20, money +20.
            Assert.Equal(new[] { 55, 80, 20 }, Ints("angst", "energy", "money"));
            int frames = 1;
            // The cap of 1000 makes a day that never ends fail the test instead of hanging.
            // Counting from 1, four slots take 201 frames each.
            while (Screen == 4 && frames < 1000)
            {
                Update();
                frames++;
            }
            Assert.Equal(4 * 201, frames);
            Assert.Equal(6, Screen);
            Assert.Equal(1, Get<int>("day"));
            Assert.Equal(new[] { 63, 100, 33 }, Ints("angst", "energy", "money"));
            Assert.Equal(new[] { "Busking", "Video Games", "Funfair", "Sleep" }, Get<string[]>("yesterday"));
            // Only job codes are counted: codes 0 and 1 once each. Hobby 8 and misc 16 leave the
            // counts alone.
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0, 0 }, Get<int[]>("jobAmounts"));
            Click(320, 240);
            Assert.Equal(2, Screen);
        }

        /// <summary>
        /// Illness, a girlfriend, no energy and no money each stop the day on their screen; a
        /// click resumes it without playing the slot again. rolled is the range whose roll comes
        /// up 3.
        /// </summary>
        [Theory]
        [InlineData(0, 100, 30, 8, 55, 80, 20)]
        [InlineData(0, 100, 15, 9, 55, 80, 20)]
        [InlineData(0, 10, 0, 10, 60, 0, 20)]
        [InlineData(8, 100, 0, 11, 62, 100, 0)]
        public void DayEventShowsItsScreenAndAClickResumesTheDay(int code, int energy, int rolled, int eventScreen, int angstAfter, int energyAfter, int moneyAfter)
        {
            Set("energy", energy);
            // Only the roll whose range is rolled comes up 3. For example, with rolled 30 the roll
            // out of 30 gives the illness on screen 8. Rows 3 and 4 roll no event and instead run
            // out of energy (screen 10) or money (screen 11).
            PlaySlot(code, new Dice(max => max == rolled ? 3 : 0));
            Assert.Equal(eventScreen, Screen);
            // Only the flag for the event that fired is set.
            Assert.Equal(eventScreen == 8, Get<bool>("isSick"));
            Assert.Equal(eventScreen == 9, Get<bool>("hasgirlFriend"));
            // The values after the click show the slot's effect applied once, not twice.
            Click(320, 240);
            Assert.Equal(4, Screen);
            Assert.Equal(new[] { angstAfter, energyAfter, moneyAfter }, Ints("angst", "energy", "money"));
        }

        /// <summary>
        /// Sleep is the one activity that works with no energy; a girlfriend takes 10 angst off
        /// each slot without a date while the relationship stays at 50 or above, angst kept at 0
        /// or more; a date adds 5 to the relationship, up to 100.
        /// </summary>
        [Theory]
        [InlineData(16, 50, 0, 0, false, 0, 58, 75, 0, 0)]
        [InlineData(0, 50, 0, 0, false, 0, 50, 0, 0, 0)]
        [InlineData(16, 50, 100, 0, true, 51, 48, 100, 0, 50)]
        [InlineData(16, 50, 100, 0, true, 50, 58, 100, 0, 49)]
        [InlineData(8, 5, 100, 12, true, 80, 0, 85, 0, 79)]
        [InlineData(17, 50, 100, 30, true, 98, 70, 70, 0, 100)]
        public void SlotRulesForEnergyAndRelationship(int code, int angst, int energy, int money, bool girlfriend, int relationship, int angstAfter, int energyAfter, int moneyAfter, int relationshipAfter)
        {
            Set("angst", angst);
            Set("energy", energy);
            Set("money", money);
            Set("hasgirlFriend", girlfriend);
            Set("relationship", relationship);
            // Example for the girlfriend rule: at relationship 51, Sleep's +8 angst less 10 gives
            // 48 and the relationship ends at 50. At 50 there is no discount, so angst is 58 and
            // the relationship ends at 49. A date from 98 caps at 100.
            PlaySlot(code, new Dice(max => 0));
            Assert.Equal(4, Screen);
            Assert.Equal(new[] { angstAfter, energyAfter, moneyAfter, relationshipAfter }, Ints("angst", "energy", "money", "relationship"));
        }

        /// <summary>
        /// An illness costs 5 angst and 5 energy a slot until a slot leaves energy at 100 or more.
        /// </summary>
        [Theory]
        [InlineData(50, false, 100)]
        [InlineData(10, true, 80)]
        public void IllnessEndsOnceEnergyIsFull(int energy, bool sickAfter, int energyAfter)
        {
            Set("isSick", true);
            Set("energy", energy);
            // Sleep adds 75 energy and illness takes 5. From 10 that gives 80, so the illness
            // stays. From 50 energy stops at 100 and the illness ends. In both cases angst is 58 +
            // 5 = 63.
            PlaySlot(16, new Dice(max => 0));
            Assert.Equal(sickAfter, Get<bool>("isSick"));
            Assert.Equal(new[] { 63, energyAfter }, Ints("angst", "energy"));
        }

        [Fact]
        public void AngstOfHundredEndsTheGameAndAClickStartsOver()
        {
            Screen = 2;
            Set("angst", 100);
            Set("energy", 30);
            Set("money", 40);
            Set("day", 5);
            Set("hasgirlFriend", true);
            Set("isSick", true);
            Set("currentActivity", 3);
            Set("activityBooked", new[] { false, true, false, false });
            Set("jobAmounts", new[] { 0, 0, 9, 0, 0, 0, 0, 0 });
            Set("yesterday", new[] { "Builder", "Builder", "Sleep", "Sleep" });
            // One frame on the planner with angst at 100 is enough to reach the game-over screen
            // 7.
            Update();
            Assert.Equal(7, Screen);
            Click(320, 240);
            Assert.Equal(0, Screen);
            // The click puts back the start values and clears every flag, booking and job count.
            Assert.Equal(new[] { 50, 100, 0, 0, 16 }, Ints("angst", "energy", "money", "day", "currentActivity"));
            Assert.False(Get<bool>("hasgirlFriend") || Get<bool>("isSick"));
            Assert.DoesNotContain(true, Get<bool[]>("activityBooked"));
            Assert.Equal(new int[8], Get<int[]>("jobAmounts"));
            Assert.Equal(new[] { "Frolick", "Laugh", "Play", "Abandonned by Parents" }, Get<string[]>("yesterday"));
        }

        [Fact]
        public void PastDayThirtyShowsTheEndingOfTheMostDoneJob()
        {
            Screen = 2;
            Set("day", 31);
            // Jobs 3 and 5 tie at 6. The later one, 5, is expected.
            Set("jobAmounts", new[] { 4, 0, 0, 6, 0, 6, 0, 1 });
            Update();
            Assert.Equal(12, Screen);
            Draw();
            Texture2D[] endings = Get<Texture2D[]>("endings");
            Color[] shown = new Color[1], tied = new Color[1], picked = new Color[1];
            // Compares one back-buffer pixel with one pixel of each candidate texture. The
            // inequality at the next assert makes sure the comparison can tell the two endings
            // apart.
            game.GraphicsDevice.GetBackBufferData(new Rectangle(320, 240, 1, 1), shown, 0, 1);
            endings[3].GetData(0, new Rectangle(0, 0, 1, 1), tied, 0, 1);
            endings[5].GetData(0, new Rectangle(0, 0, 1, 1), picked, 0, 1);
            Assert.NotEqual(tied[0], picked[0]);
            Assert.Equal(picked[0], shown[0]);
            Click(320, 240);
            Assert.Equal(0, Screen);
        }
    }

    /// <summary>
    /// The pad's Back button ends the game. These machines have no pad: SDL's own virtual
    /// joystick, attached as a game controller with Back held down, stands in for the device.
    /// </summary>
    public class QuitTest : GameDriver
    {
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [Fact]
        public void BackOnThePadEndsTheGame()
        {
            // Type 1 is SDL's game-controller kind. The device index the attach call returns is
            // opened at once so its buttons can be set.
            IntPtr pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            // Button 4 is Back in SDL's controller button order. A return of 0 means the press was
            // accepted.
            Assert.Equal(0, SDL_JoystickSetVirtualButton(pad, 4, 1));
            bool timedOut = false;
            // If Back is never seen, the timer ends Run after ten seconds and marks the test
            // failed instead of hanging. Leaving the using block disposes the timer so it cannot
            // fire later.
            using (new Timer(state => { timedOut = true; game.Exit(); }, null, 10000, Timeout.Infinite))
            {
                game.Run();
            }
            Assert.False(timedOut);
        }
    }
}

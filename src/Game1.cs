/*
 * Runs a day-planning game in which the player books one activity for each of four daily time
 * slots, then watches them play out and change angst, energy, money and relationship. The integer
 * field screen is a state machine: Update reads clicks and changes screen, and Draw renders the
 * current screen from the same fields. Activities share one code: 0–7 jobs, 8–15 hobbies, 16 sleep
 * and 17 a date. That code picks the background, the button and the stat changes. Running a day
 * applies each booked slot once and may raise popups that resume the run, and the fourth slot
 * advances the day. The run ends in game over once angst reaches 100, or in a job-based ending
 * after day 30, and a click on either returns to the title.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Angstysaurus
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Current screen: 0 title, 1 intro, 2 planning, 3 activity menu, 4 running the day, 5
        /// unbooked-slot warning, 6 new day, 7 game over, 8 illness, 9 girlfriend, 10 exhaustion,
        /// 11 no money, 12 ending.
        /// </summary>
        int screen = 0;
        int species = 0;
        int day = 0;
        /// <summary>
        /// Sprite column for the dinosaur, recomputed in Draw from energy and angst: 0 to 3 from
        /// most to least angst, and 4 when energy is zero or below.
        /// </summary>
        int mood = 0;
        int angst = 50;
        int money = 0;
        int energy = 100;
        int relationship = 0;
        String diseaseName;
        /// <summary>
        /// Slot (0 morning to 3 night) whose button was clicked on screen 2; screen 3 writes the
        /// chosen activity into this slot.
        /// </summary>
        int timeSelected = 0;
        bool hasgirlFriend = false;
        bool isSick = false;
        /// <summary>
        /// Stat text for the button under the mouse on screen 3, rebuilt each update and drawn at
        /// the bottom of the menu.
        /// </summary>
        string descriptorText = "";
        Texture2D fadeOut;
        Random rand = new Random();
        Activity[] jobs = new Activity[8];
        Activity[] hobbies = new Activity[8];
        Activity sleep;
        Activity girlFriend;
        Activity[] schedule = new Activity[4];
        Texture2D[] timeButtons = new Texture2D[4];
        Texture2D goButton;
        Texture2D stats;
        Texture2D calendar;
        Texture2D calendarX;
        Texture2D[] intros = new Texture2D[3];
        Texture2D[] jobButtons = new Texture2D[8];
        Texture2D[] hobbyButtons = new Texture2D[8];
        /// <summary>
        /// Indexed by activity code, so only entries 0–17 are loaded.
        /// </summary>
        Texture2D[] backgrounds = new Texture2D[20];
        /// <summary>
        /// First index is species and second is mood, matching the values Draw computes.
        /// </summary>
        Texture2D[,] dinosaur = new Texture2D[3, 5];
        Texture2D workButton;
        Texture2D playButton;
        Texture2D miscButton;
        Texture2D sleepButton;
        Texture2D dateButton;
        Texture2D newday;
        Texture2D gameover;
        Texture2D disease;
        Texture2D sexylady;
        Texture2D sleeping;
        Texture2D warning;
        Texture2D nomoney;
        Texture2D titleScreen;
        Texture2D[] endings = new Texture2D[8];
        SpriteFont dinoFont;
        SpriteFont bigDinoFont;
        /// <summary>
        /// Names of the activities last run in each slot, shown under "PAST ACTIVITIES"; the
        /// starting strings fill the panel before any day has run.
        /// </summary>
        String[] yesterday = new String[4];
        /// <summary>
        /// How many slots each job has been run, indexed like jobs; the ending screen picks the
        /// highest count.
        /// </summary>
        int[] jobAmounts = new int[8];
        String[] girlNames = {"Penelope", "Gladys", "Prudence", "Bernadette", "Shaniquah"};
        String girlfriendName;
        /// <summary>
        /// Counts updates spent on the current slot while screen 4 runs; each slot advances when it
        /// reaches 200.
        /// </summary>
        int countdown = 0;
        /// <summary>
        /// Whether each slot has a choice that has not yet been applied; screen 4 clears it once
        /// the slot's effects are applied.
        /// </summary>
        bool[] activityBooked = new bool[4];
        /// <summary>
        /// Activity code chosen for each slot; it is only read while the slot's booked flag is set
        /// or just after screen 4 applies it.
        /// </summary>
        int[] activitiesChosen = new int[4];
        /// <summary>
        /// Activity code whose background is drawn; 16 shows the bedroom until a day starts
        /// running.
        /// </summary>
        int currentActivity = 16;
        int currentTime = 0;
        /// <summary>
        /// Mouse state from the end of the previous update, so a click counts only on the update
        /// where the left button goes from released to pressed.
        /// </summary>
        MouseState previous;
        Song september;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 640; // width of window
            graphics.PreferredBackBufferHeight = 480; // height of window
            IsMouseVisible = true; // allow user interaction with the mouse
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Job counts and past-activity text start the same way the reset on screens 7 and 12
            // leaves them.
            for (int i = 0; i < jobAmounts.Length; i++)
            {
                jobAmounts[i] = 0;
            }
            yesterday[0] = "Frolick";
            yesterday[1] = "Laugh";
            yesterday[2] = "Play";
            yesterday[3] = "Abandonned by Parents";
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

            //activity loading

            jobs[0] = new Activity("Busking", 5, -20, 20, 30, "Cold");
            jobs[1] = new Activity("Funfair", 12, -20, 25, 25, "Food Poisoning");
            jobs[2] = new Activity("Builder", 25, -25, 35, 25, "Broken Bones");
            jobs[3] = new Activity("Broadway Actor", 30, -35, 45, 20, "AIDS");
            jobs[4] = new Activity("Sailor", 36, -40, 55, 20, "Scurvy");
            jobs[5] = new Activity("Office", 45, -35, 65, 25, "Papercuts");
            jobs[6] = new Activity("Teacher", 55, -40, 85, 20, "Cooties");
            jobs[7] = new Activity("Prostitute", 75, -45, 110, 15, "Chlamydia");

            // Endings share the job order, so the index of the most-run job in jobAmounts selects
            // its ending picture.
            endings[0] = Content.Load<Texture2D>("endings/buskerending");
            endings[1] = Content.Load<Texture2D>("endings/funfairending");
            endings[2] = Content.Load<Texture2D>("endings/builderending");
            endings[3] = Content.Load<Texture2D>("endings/actorending");
            endings[4] = Content.Load<Texture2D>("endings/sailorending");
            endings[5] = Content.Load<Texture2D>("endings/officeworkerending");
            endings[6] = Content.Load<Texture2D>("endings/teacherending");
            endings[7] = Content.Load<Texture2D>("endings/prostituteending");

            // Hobby i has activity code i + 8, and that code is also its background index.
            hobbies[0] = new Activity("Video Games", -12, -15, -12, 30, "Square Eyes");
            hobbies[1] = new Activity("Piano", -16, -17, -18, 25, "Arthritis");
            hobbies[2] = new Activity("Hunting", -26, -30, -25, 25, "Sprain");
            hobbies[3] = new Activity("Library", -32, -25, -30, 20, "Worms");
            hobbies[4] = new Activity("Funfair", -40, -35, -45, 20, "Puking");
            hobbies[5] = new Activity("Shopping", -48, -45, -55, 25, "Bargain Fever");
            hobbies[6] = new Activity("Nightclub", -52, -47, -68, 20, "Alcoholism");
            hobbies[7] = new Activity("Prostitute", -80, -55, -110, 15, "Crabs");

            // Sleep and the date are not in either array; they use codes 16 and 17 and are picked
            // out by code in screen 4.
            sleep = new Activity("Sleep", 8, 75, 0, 50, "Bedbugs");
            girlFriend = new Activity("Girlfriend", 20, -30, -30, 20, "Diarrhea");

            dinoFont = Content.Load<SpriteFont>("dinofont");
            bigDinoFont = Content.Load<SpriteFont>("bigdinofont");

            timeButtons[0] = Content.Load<Texture2D>("buttons/times/morning");
            timeButtons[1] = Content.Load<Texture2D>("buttons/times/afternoon");
            timeButtons[2] = Content.Load<Texture2D>("buttons/times/evening");
            timeButtons[3] = Content.Load<Texture2D>("buttons/times/night");
            goButton = Content.Load<Texture2D>("buttons/go");
            stats = Content.Load<Texture2D>("stats");
            calendar = Content.Load<Texture2D>("calendar");
            calendarX = Content.Load<Texture2D>("calendarX");
            newday = Content.Load<Texture2D>("newday");
            disease = Content.Load<Texture2D>("disease");
            sexylady = Content.Load<Texture2D>("sexylady");

            // Order follows the activity codes: 0–7 job scenes, 8–15 hobby scenes, 16 bedroom for
            // sleep and 17 nightclub for a date.
            backgrounds[0] = Content.Load<Texture2D>("backgrounds/gamebuskerstreet");
            backgrounds[1] = Content.Load<Texture2D>("backgrounds/gamefunfair");
            backgrounds[2] = Content.Load<Texture2D>("backgrounds/gamebuildingsite");
            backgrounds[3] = Content.Load<Texture2D>("backgrounds/gamestage");
            backgrounds[4] = Content.Load<Texture2D>("backgrounds/gameboat");
            backgrounds[5] = Content.Load<Texture2D>("backgrounds/gameoffice");
            backgrounds[6] = Content.Load<Texture2D>("backgrounds/gameclassroom");
            backgrounds[7] = Content.Load<Texture2D>("backgrounds/gameprostitute");
            backgrounds[8] = Content.Load<Texture2D>("backgrounds/gamevideogames");
            backgrounds[9] = Content.Load<Texture2D>("backgrounds/gamepiano");
            backgrounds[10] = Content.Load<Texture2D>("backgrounds/gameforest");
            backgrounds[11] = Content.Load<Texture2D>("backgrounds/gamelibrary");
            backgrounds[12] = Content.Load<Texture2D>("backgrounds/gamefunfair");
            backgrounds[13] = Content.Load<Texture2D>("backgrounds/gameshop");
            backgrounds[14] = Content.Load<Texture2D>("backgrounds/gamenightclub");
            backgrounds[15] = Content.Load<Texture2D>("backgrounds/gameprostitute");
            backgrounds[16] = Content.Load<Texture2D>("backgrounds/gamebedroom");
            backgrounds[17] = Content.Load<Texture2D>("backgrounds/gamenightclub");

            // The fifth sprite of each species, index 4, is the one shown when energy is zero or
            // below.
            dinosaur[0, 0] = Content.Load<Texture2D>("dinosaurs/raptormiserable");
            dinosaur[0, 1] = Content.Load<Texture2D>("dinosaurs/raptorsad");
            dinosaur[0, 2] = Content.Load<Texture2D>("dinosaurs/raptorhappy");
            dinosaur[0, 3] = Content.Load<Texture2D>("dinosaurs/raptordelighted");
            dinosaur[0, 4] = Content.Load<Texture2D>("dinosaurs/raptorsleep");

            dinosaur[1, 0] = Content.Load<Texture2D>("dinosaurs/trexmiserable");
            dinosaur[1, 1] = Content.Load<Texture2D>("dinosaurs/trexsad");
            dinosaur[1, 2] = Content.Load<Texture2D>("dinosaurs/trexhappy");
            dinosaur[1, 3] = Content.Load<Texture2D>("dinosaurs/trexdelighted");
            dinosaur[1, 4] = Content.Load<Texture2D>("dinosaurs/trexsleep");

            workButton = Content.Load<Texture2D>("buttons/activities/work");
            playButton = Content.Load<Texture2D>("buttons/activities/play");
            miscButton = Content.Load<Texture2D>("buttons/activities/misc");
            sleepButton = Content.Load<Texture2D>("buttons/activities/sleep");
            dateButton = Content.Load<Texture2D>("buttons/activities/date");
            gameover = Content.Load<Texture2D>("gameover");

            // Button order matches jobs, so the menu row, the code and the button texture share
            // one index.
            jobButtons[0] = Content.Load<Texture2D>("buttons/activities/buskerbutton");
            jobButtons[1] = Content.Load<Texture2D>("buttons/activities/carniebutton");
            jobButtons[2] = Content.Load<Texture2D>("buttons/activities/builderbutton");
            jobButtons[3] = Content.Load<Texture2D>("buttons/activities/actorbutton");
            jobButtons[4] = Content.Load<Texture2D>("buttons/activities/sailorbutton");
            jobButtons[5] = Content.Load<Texture2D>("buttons/activities/officeworkerbutton");
            jobButtons[6] = Content.Load<Texture2D>("buttons/activities/teacherbutton");
            jobButtons[7] = Content.Load<Texture2D>("buttons/activities/prostitutebutton");

            hobbyButtons[0] = Content.Load<Texture2D>("buttons/activities/gaingbutton");
            hobbyButtons[1] = Content.Load<Texture2D>("buttons/activities/pianobutton");
            hobbyButtons[2] = Content.Load<Texture2D>("buttons/activities/huntingbutton");
            hobbyButtons[3] = Content.Load<Texture2D>("buttons/activities/readingbutton");
            hobbyButtons[4] = Content.Load<Texture2D>("buttons/activities/funfairbutton");
            hobbyButtons[5] = Content.Load<Texture2D>("buttons/activities/shoppingbutton");
            hobbyButtons[6] = Content.Load<Texture2D>("buttons/activities/clubbingbutton");
            hobbyButtons[7] = Content.Load<Texture2D>("buttons/activities/prostitutebutton");

            fadeOut = Content.Load<Texture2D>("fadeout");
            titleScreen = Content.Load<Texture2D>("titlescreen");
            warning = Content.Load<Texture2D>("warning");
            sleeping = Content.Load<Texture2D>("sleeping");
            nomoney = Content.Load<Texture2D>("nomoney");

            // Screen 1 draws intros[species]; species stays 0 in this class, so this is the slot
            // that is read.
            intros[0] = Content.Load<Texture2D>("ricky");

            september = Content.Load<Song>("september");
            MediaPlayer.Play(september);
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
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                // Pressing Back on the first gamepad ends the game from any screen.
                Exit();
            }

            if (screen == 0)
            {
                // Any fresh click on the title moves to the intro screen.
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && previous.LeftButton != ButtonState.Pressed)
                {
                    screen = 1;
                }                
            }

            else if (screen == 2)
            {
                // Planning stops with game over once angst has reached 100.
                if (angst >= 100)
                {
                    screen = 7;
                }
                // Keeps the energy display within 100 while planning.
                if (energy > 100)
                {
                    energy = 100;
                }
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && previous.LeftButton != ButtonState.Pressed)
                {
                    // The four slot buttons form a column at x 440–630, each 40 pixels high and 50
                    // apart: slot 0 covers y 220–260 and slot 1 covers y 270–310.
                    for (int i = 0; i < timeButtons.Length; i++)
                    {
                        if (Mouse.GetState().X > 440 && Mouse.GetState().X < 630)
                        {
                            if (Mouse.GetState().Y > 220 + (i * 50) && Mouse.GetState().Y < 260 + (i * 50))
                            {
                                timeSelected = i;
                                screen = 3;
                            }
                        }
                    }

                    // The Go button covers the rectangle where goButton is drawn at (480, 420).
                    if (Mouse.GetState().X > 480 && Mouse.GetState().X < 590 && Mouse.GetState().Y > 420 && Mouse.GetState().Y < 460)
                    {
                        // A day only runs when all four slots are booked; otherwise the warning
                        // popup shows and a click returns to planning.
                        if (!activityBooked[0] || !activityBooked[1] || !activityBooked[2] || !activityBooked[3])
                        {
                            screen = 5;
                        }
                        else
                        {
                            screen = 4;
                        }
                    }
                }
                // Tested after the click handling, so once more than 30 days have passed, the
                // ending replaces any screen chosen by the click.
                if (day > 30)
                {
                    screen = 12;
                }
            }

            else if (screen == 3)
            {
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && previous.LeftButton != ButtonState.Pressed)
                {
                    // Sleep button in the right-hand column, stored as code 16.
                    if (Mouse.GetState().X > 420 && Mouse.GetState().X < 610 && Mouse.GetState().Y > 65 && Mouse.GetState().Y < 105)
                    {
                        activitiesChosen[timeSelected] = 16;
                        activityBooked[timeSelected] = true;
                        screen = 2;
                    }
                    else if (Mouse.GetState().X > 420 && Mouse.GetState().X < 610 && Mouse.GetState().Y > 110 && Mouse.GetState().Y < 150 && hasgirlFriend)
                    {
                        // The date button is only accepted while the dinosaur has a girlfriend,
                        // and it is stored as code 17.
                        activitiesChosen[timeSelected] = 17;
                        activityBooked[timeSelected] = true;
                        screen = 2;
                    }
                    else
                    {
                        // Jobs fill the left column with rows 45 pixels apart: row i covers y 65 +
                        // 45i to 105 + 45i, so row 7 covers 380–420, and the code stored is i.
                        for (int i = 0; i < jobs.Length; i++)
                        {
                            if (Mouse.GetState().X > 20 && Mouse.GetState().X < 210 && Mouse.GetState().Y > 65 + (i * 45) && Mouse.GetState().Y < 105 + (i * 45))
                            {
                                activitiesChosen[timeSelected] = i;
                                activityBooked[timeSelected] = true;
                                screen = 2;
                            }
                        }
                        // Hobbies fill the middle column with the same row spacing, stored as i +
                        // 8 so they follow the job codes.
                        for (int i = 0; i < hobbies.Length; i++)
                        {
                            if (Mouse.GetState().X > 220 && Mouse.GetState().X < 410 && Mouse.GetState().Y > 65 + (i * 45) && Mouse.GetState().Y < 105 + (i * 45))
                            {
                                activitiesChosen[timeSelected] = i + 8;
                                activityBooked[timeSelected] = true;
                                screen = 2;
                            }
                        }
                    }
                }

                // The hover text is cleared first so it disappears when the mouse leaves every
                // button; it uses the same rectangles as the click tests above.
                descriptorText = "";
                if (Mouse.GetState().X > 420 && Mouse.GetState().X < 610 && Mouse.GetState().Y > 65 && Mouse.GetState().Y < 105)
                {
                    descriptorText = "Angst: " + sleep.angst + " Energy: " + sleep.energy + " Money: " + sleep.money;
                }
                else if (Mouse.GetState().X > 420 && Mouse.GetState().X < 610 && Mouse.GetState().Y > 110 && Mouse.GetState().Y < 150 && hasgirlFriend)
                {
                    descriptorText = "Angst: " + girlFriend.angst + " Energy: " + girlFriend.energy + " Money: " + girlFriend.money;
                }
                else
                {
                    for (int i = 0; i < jobs.Length; i++)
                    {
                        if (Mouse.GetState().X > 20 && Mouse.GetState().X < 210 && Mouse.GetState().Y > 65 + (i * 45) && Mouse.GetState().Y < 105 + (i * 45))
                        {
                            descriptorText = "Angst: " + jobs[i].angst + " Energy: " + jobs[i].energy + " Money: " + jobs[i].money;
                        }
                    }
                    for (int i = 0; i < hobbies.Length; i++)
                    {
                        if (Mouse.GetState().X > 220 && Mouse.GetState().X < 410 && Mouse.GetState().Y > 65 + (i * 45) && Mouse.GetState().Y < 105 + (i * 45))
                        {
                            descriptorText = "Angst: " + hobbies[i].angst + " Energy: " + hobbies[i].energy + " Money: " + hobbies[i].money;
                        }
                    }
                }
            }

            else if (screen == 4)
            {
                // The effects of a slot are applied on the first update for that slot only; later
                // updates just advance the countdown.
                if (activityBooked[currentTime])
                {
                    // Checks angst from before this slot, so a slot that pushes angst to 100 is
                    // caught on the next slot or screen.
                    if (angst >= 100)
                    {
                        screen = 7;
                    }
                    // Cleared before any popup is raised, so returning to screen 4 after a popup
                    // does not apply the slot again.
                    activityBooked[currentTime] = false;

                    Activity activity;

                    // Decodes the activity code: below 8 a job, 8–15 a hobby, 16 sleep, and
                    // anything else the date.
                    if (activitiesChosen[currentTime] < 8)
                    {
                        activity = jobs[activitiesChosen[currentTime]];
                        // Only jobs are counted here, and only once per slot because of the booked
                        // flag.
                        jobAmounts[activitiesChosen[currentTime]]++;
                    }
                    else if (activitiesChosen[currentTime] < 16)
                    {
                        activity = hobbies[activitiesChosen[currentTime] - 8];
                    }
                    else if (activitiesChosen[currentTime] == 16)
                    {
                        activity = sleep;
                    }
                    else
                    {
                        activity = girlFriend;
                        // Each date adds 5 to the relationship, capped at 100.
                        relationship += 5;
                        if (relationship > 100)
                            relationship = 100;
                    }
                    // Records the name for the past-activities panel even when the activity's
                    // effects end up skipped.
                    yesterday[currentTime] = activity.name;
                    // Illness costs 5 angst and 5 energy per slot, taken before checking whether
                    // the activity can run.
                    if (isSick)
                    {
                        angst += 5;
                        energy -= 5;
                    }
                    // The activity applies in full only if energy is still positive and its money
                    // change would not take savings below zero: with savings of 10, an activity
                    // whose money is -12 fails here.
                    if (energy > 0 && money + activity.money >= 0)
                    {
                        angst += activity.angst;
                        energy += activity.energy;
                        money += activity.money;
                    }
                    else if (money + activity.money < 0)
                    {
                        // When the activity can't be paid for, none of its changes apply; instead
                        // angst rises by the size of its angst value, and the no-money popup
                        // shows.
                        screen = 11;
                        angst += Math.Abs(activity.angst);
                    }
                    else if (energy <= 0)
                    {
                        // With energy at zero or below, only sleep still applies.
                        if (activity.name == "Sleep")
                        {
                            angst += activity.angst;
                            energy += activity.energy;
                            money += activity.money;
                        }
                    }
                    // Exhaustion: for example, energy 3 with illness drops to -2, the activity is
                    // skipped, and here angst rises by the size of the activity's angst value,
                    // energy is set to 0 and the exhaustion popup shows.
                    if (energy < 0)
                    {
                        angst += Math.Abs(activity.angst);
                        energy = 0;
                        screen = 10;
                    }
                    // Without a girlfriend, each slot has a 1 in 15 chance to gain one:
                    // rand.Next(15) returns 0–14, and only 3 matches. She starts at relationship
                    // 50 with a random name.
                    if (!hasgirlFriend)
                    {
                        if (rand.Next(15) == 3)
                        {
                            hasgirlFriend = true;
                            relationship = 50;
                            girlfriendName = girlNames[rand.Next(girlNames.Length)];
                            screen = 9;
                        }
                    }
                    else
                    {
                        // Every slot that is not a date costs 1 relationship, floored at 0. While
                        // the relationship is at 50 or above, the same slot also lowers angst by
                        // 10, floored at 0.
                        if (activity != girlFriend)
                        {
                            relationship--;
                            if (relationship < 0)
                                relationship = 0;
                            if (relationship >= 50)
                            {
                                angst -= 10;
                                if (angst < 0)
                                    angst = 0;
                            }
                        }
                    }
                    // Rolls for illness using the activity's range. An illness already in progress
                    // ends once energy reaches 100, which is checked before energy is capped below.
                    if (!isSick)
                    {
                        // rand.Next(n) returns 0 to n-1, so with a chance value of 20 the odds are
                        // 1 in 20; a value of 3 or less can never produce 3.
                        if (rand.Next(activity.sickchance) == 3)
                        {
                            isSick = true;
                            diseaseName = activity.disease;
                            // The disease named by the activity is kept for the status line until
                            // the illness ends.
                            screen = 8;
                        }
                    }
                    else
                    {
                        if (energy >= 100)
                        {
                            isSick = false;
                        }
                    }
                    // Applied after the illness check, so an energy gain above 100 still ends the
                    // illness.
                    if (energy > 100)
                    {
                        energy = 100;
                    }
                }

                // Shows the current slot's background during every update of the run, including
                // after its effects are applied.
                currentActivity = activitiesChosen[currentTime];

                // A slot lasts 201 updates: countdown climbs from 0 to 200 and then resets. After
                // the night slot the day number rises and the new-day screen shows.
                if (countdown == 200)
                {
                    if (currentTime < 3)
                    {
                        currentTime++;
                    }
                    else
                    {
                        day++;
                        screen = 6;
                        currentTime = 0;
                    }
                    countdown = 0;
                }
                else
                {
                    countdown++;
                }
            }

            else if (screen == 5 || screen == 6 || screen == 1)
            {
                // The intro, warning and new-day screens also end the game once angst has reached
                // 100, before a click can return to planning.
                if (angst >= 100)
                {
                    screen = 7;
                }
                // A click returns to planning; after a new day all slots are unbooked, so each
                // must be chosen again.
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && previous.LeftButton != ButtonState.Pressed)
                {
                    screen = 2;
                }
            }

            else if (screen == 7 || screen == 12)
            {
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && previous.LeftButton != ButtonState.Pressed)
                {
                    // Resets the game state for a new run. activitiesChosen is not reset here, as
                    // a slot's choice is only read once the slot is booked again.
                    day = 0;
                    mood = 0;
                    angst = 50;
                    money = 0;
                    energy = 100;
                    relationship = 0;
                    hasgirlFriend = false;
                    currentTime = 0;
                    isSick = false;
                    for (int i = 0; i < activityBooked.Length; i++)
                    {
                        activityBooked[i] = false;
                    }
                    for (int i = 0; i < jobAmounts.Length; i++)
                    {
                        jobAmounts[i] = 0;
                    }
                    yesterday[0] = "Frolick";
                    yesterday[1] = "Laugh";
                    yesterday[2] = "Play";
                    yesterday[3] = "Abandonned by Parents";
                    // Puts the bedroom background back for the next run.
                    currentActivity = 16;
                    screen = 0;
                }
            }
            else if (screen == 8 || screen == 9 || screen == 10 || screen == 11)
            {
                // Popups raised while a day runs go back to screen 4, where the countdown
                // continues from its value; the slot was already applied, so it runs no further
                // effects.
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && previous.LeftButton != ButtonState.Pressed)
                {
                    screen = 4;
                }
            }

            // Stored last so the next update's click checks compare against this frame.
            previous = Mouse.GetState();
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {

            // Every screen starts from a gray background, and all sprites are drawn in one batch.
            GraphicsDevice.Clear(Color.DimGray);


            spriteBatch.Begin();
                    
            // The title image fills the 640 by 480 window.
            if (screen == 0)
            {
                spriteBatch.Draw(titleScreen, new Vector2(0, 0), Color.White);
            }
            else if (screen == 2 || screen == 3 || screen == 4 || screen == 5 || screen == 6 || screen == 8 || screen == 9 || screen == 10|| screen == 11)
            {
                // Each slot shows the button of its booked activity, chosen by code in the same
                // order as screen 4 decodes it, or the plain time-of-day button when it is free.
                for (int i = 0; i < timeButtons.Length; i++)
                {
                    if (activityBooked[i])
                    {
                        if (activitiesChosen[i] == 16)
                        {
                            spriteBatch.Draw(sleepButton, new Vector2(440, 220 + (i * 50)), Color.White);
                        }
                        else if (activitiesChosen[i] == 17)
                        {
                            spriteBatch.Draw(dateButton, new Vector2(440, 220 + (i * 50)), Color.White);
                        }
                        else if (activitiesChosen[i] > 7)
                        {
                            spriteBatch.Draw(hobbyButtons[activitiesChosen[i] - 8], new Vector2(440, 220 + (i * 50)), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(jobButtons[activitiesChosen[i]], new Vector2(440, 220 + (i * 50)), Color.White);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(timeButtons[i], new Vector2(440, 220 + (i * 50)), Color.White);
                    }
                }

                // The scene and the dinosaur share the same position, so the dinosaur is drawn
                // over the background.
                spriteBatch.Draw(backgrounds[currentActivity], new Vector2(5,30), Color.White);
                // Angst bands choose the mood: for example, angst 60 falls in the 50–74 band and
                // gives mood 1, and zero or negative energy overrides angst with the sleep sprite.
                if (energy <= 0)
                {
                    mood = 4;
                }
                else
                {
                    if (angst >= 75)
                    {
                        mood = 0;
                    }
                    else if (angst >= 50)
                    {
                        mood = 1;
                    }
                    else if (angst >= 25)
                    {
                        mood = 2;
                    }
                    else
                    {
                        mood = 3;
                    }
                }
                spriteBatch.Draw(dinosaur[species, mood], new Vector2(5,30), Color.White);
                spriteBatch.Draw(stats, new Vector2(5,280), Color.White);
                spriteBatch.Draw(calendar, new Vector2(450, 5), Color.White);
                // Marks one cross per day passed, starting at calendar cell 2 so the month begins
                // in the third column: day 1 marks column 2 of row 0, and day 6 also marks column
                // 0 of row 1.
                for (int i = 2; i < day+2 ; i++)
                {
                    int x = i % 7;
                    int y = i / 7;
                    spriteBatch.Draw(calendarX, new Vector2(450 + (x * 25), 45 + (y * 30)), Color.White);
                }
                spriteBatch.Draw(goButton, new Vector2(480, 420), Color.White);
                // Shows the shared stats that Update changes, with relationship and girlfriend
                // lines only while dating and the disease line only while ill.
                spriteBatch.DrawString(dinoFont, "Angst Level: " + angst + "%", new Vector2(20, 290), Color.White);
                spriteBatch.DrawString(dinoFont, "Energy Level: " + energy + "%", new Vector2(200, 290), Color.White);
                spriteBatch.DrawString(dinoFont, "Savings: $" + money, new Vector2(20, 310), Color.White);
                if (hasgirlFriend)
                {
                    spriteBatch.DrawString(dinoFont, "Relationship: " + relationship + "%", new Vector2(200, 310), Color.White);
                    spriteBatch.DrawString(dinoFont, "Your dinosaur is dating " + girlfriendName, new Vector2(20, 330), Color.White);
                }
                if (isSick)
                {
                    spriteBatch.DrawString(dinoFont, "Your dinosaur has " + diseaseName, new Vector2(20, 350), Color.White);
                }
                spriteBatch.DrawString(dinoFont, "------PAST ACTIVITIES------", new Vector2(20, 370), Color.White);
                spriteBatch.DrawString(dinoFont, "Morning: " + yesterday[0], new Vector2(20, 390), Color.White);
                spriteBatch.DrawString(dinoFont, "Afternoon: " + yesterday[1], new Vector2(20, 410), Color.White);
                spriteBatch.DrawString(dinoFont, "Evening: " + yesterday[2], new Vector2(20, 430), Color.White);
                spriteBatch.DrawString(dinoFont, "Night: " + yesterday[3], new Vector2(20, 450), Color.White);

                // The activity menu is drawn over a fade, with buttons at the same positions that
                // screen 3's click and hover tests use.
                if (screen == 3)
                {
                    spriteBatch.Draw(fadeOut, new Vector2(0, 0), Color.White);
                    spriteBatch.Draw(workButton, new Vector2(20, 20), Color.White);
                    spriteBatch.Draw(playButton, new Vector2(220, 20), Color.White);
                    spriteBatch.Draw(miscButton, new Vector2(420, 20), Color.White);
                    spriteBatch.Draw(sleepButton, new Vector2(420, 65), Color.White);
                    if (hasgirlFriend)
                    {
                        spriteBatch.Draw(dateButton, new Vector2(420, 110), Color.White);
                    }

                    for (int i = 0; i < jobs.Length; i++)
                    {
                        spriteBatch.Draw(jobButtons[i], new Vector2(20, 65 + (i * 45)), Color.White);
                    }
                    for (int i = 0; i < hobbies.Length; i++)
                    {
                        spriteBatch.Draw(hobbyButtons[i], new Vector2(220, 65 + (i * 45)), Color.White);
                    }
                    spriteBatch.DrawString(bigDinoFont, descriptorText, new Vector2(10, 440), Color.White);
                }
                // Popup screens keep the game view drawn behind them and add their image at (120,
                // 220).
                if(screen == 5)
                {
                    spriteBatch.Draw(warning, new Vector2(120, 220), Color.White);
                }
                if (screen == 6)
                {
                    spriteBatch.Draw(newday, new Vector2(120, 220), Color.White);
                }
                if (screen == 8)
                {
                    spriteBatch.Draw(disease, new Vector2(120, 220), Color.White);
                }
                if (screen == 9)
                {
                    spriteBatch.Draw(sexylady, new Vector2(120, 220), Color.White);
                }
                if (screen == 10)
                {
                    spriteBatch.Draw(sleeping, new Vector2(120, 220), Color.White);
                }
                if (screen == 11)
                {
                    spriteBatch.Draw(nomoney, new Vector2(120, 220), Color.White);
                }
            }
            else
            {
                if (screen == 7)
                {
                    spriteBatch.Draw(gameover, new Vector2(0, 0), Color.White);
                }
                else if (screen == 1)
                {
                    spriteBatch.Draw(intros[species], new Vector2(0, 0), Color.White);
                }
                else if (screen == 12)
                {
                    // Picks the job run in most slots, and on a tie the highest index wins because
                    // later matches overwrite endingNum: counts of 3 for jobs 0 and 2 select
                    // ending 2. If no job was ever run, every count is 0 and ending 7 is chosen.
                    int endingNum = 0;
                    int mostCommon = jobAmounts.Max();
                    for (int i = 0; i < jobAmounts.Length; i++)
                    {
                        if (jobAmounts[i] == mostCommon)
                        {
                            endingNum = i;
                        }
                    }
                    spriteBatch.Draw(endings[endingNum], new Vector2(0, 0), Color.White);
                }
            }
            // Ending the batch submits every sprite queued in this frame.
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}

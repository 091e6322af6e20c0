using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BirdVsDrone;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The app as the host starts it: the launcher activity's OnCreate, then the game's frames run
    /// one by one until the entry screen shows. The game keeps static state (sprite pools, the menu
    /// underlay), so one game serves every test, its save file in a folder of its own.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        // A frame of MonoGame's desktop run loop: the window's events (mouse, closing), the game's
        // tick, then the work that other threads (the background content load) queued for the
        // main thread.
        static readonly FieldInfo GamePlatform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo RunMainThreadQueue = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic);

        // The game's window and graphics belong to the thread that made them, so the game is made
        // and run on one thread of its own, whichever thread a test runs on.
        readonly BlockingCollection<Action> _mainThreadWork = new BlockingCollection<Action>();

        public GameFixture()
        {
            new Thread(() =>
            {
                foreach (var work in _mainThreadWork.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true }.Start();
            DataFolder = Path.Combine(Path.GetTempPath(), "bvd-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Activity = new MainActivity();
            OnMainThread(() => new Instrumentation().CallActivityOnCreate(Activity, null));
            RunUntil(() => Game.EntryScreen != null && !Game.EntryScreen.IsHidden);
            SecondsToEntryScreen = Game.GameTimeThisUpdate.TotalGameTime.TotalSeconds;
        }

        public string DataFolder { get; }

        public MainActivity Activity { get; }

        public AndroidBirdVsDroneGame Game => Activity.Game;

        public double SecondsToEntryScreen { get; }

        public void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
                RunFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after maxFrames.
        /// </summary>
        public void RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                RunFrame();
            Assert.True(condition(), $"not reached within {maxFrames} frames");
        }

        void RunFrame()
        {
            OnMainThread(() =>
            {
                var platform = GamePlatform.GetValue(Game);
                platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(platform, null);
                Game.RunOneFrame();
                RunMainThreadQueue.Invoke(null, null);
            });
        }

        public void OnMainThread(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _mainThreadWork.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Takes every enemy out of the sky, until the next enemy count. They stay in the world
        /// for one more step, as removals land after it, so a frame runs before anything else.
        /// </summary>
        public void EmptySky()
        {
            foreach (var enemy in Game.Aliens.ToList())
                Game.RemovePhysicalSprite(enemy);
            RunFrames(1);
        }

        /// <summary>
        /// Draws on a clear 256 x 256 target with the game's graphics, and gives the bounds of
        /// the pixels drawn.
        /// </summary>
        public Rectangle DrawnBounds(Action<SpriteBatch> draw)
        {
            var pixels = new Color[256 * 256];
            OnMainThread(() =>
            {
                var device = Game.GraphicsDevice;
                using (var target = new RenderTarget2D(device, 256, 256))
                using (var batch = new SpriteBatch(device))
                {
                    device.SetRenderTarget(target);
                    device.Clear(Color.Transparent);
                    batch.Begin();
                    draw(batch);
                    batch.End();
                    device.SetRenderTarget(null);
                    target.GetData(pixels);
                }
            });
            var drawn = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].A > 0).ToList();
            int left = drawn.Min(i => i % 256), top = drawn.Min(i => i / 256);
            return new Rectangle(left, top, drawn.Max(i => i % 256) + 1 - left, drawn.Max(i => i / 256) + 1 - top);
        }

        /// <summary>
        /// A left click on the control's centre, with the mouse, as a player makes it.
        /// </summary>
        public void Click(UIControl control)
        {
            Click(() => control.GetDestinationRectangle().Item1.Center);
        }

        /// <summary>
        /// A left click on a point of the world, in pixels.
        /// </summary>
        public void Click(Func<Vector2> worldPixel)
        {
            // The game reads input with its camera at the base zoom.
            var camera = Game.Camera;
            var zoom = camera.Zoom;
            camera.Zoom = Game.UnzoomFactor * zoom;
            camera.SetDistanceFromCamera(1f);
            var screen = camera.ConvertPhysicalToScreen(ConvertUnits.ToSimUnits(worldPixel()));
            camera.Zoom = zoom;
            camera.ResetDistanceFromCamera();

            Xdotool($"mousemove {(int)screen.X} {(int)screen.Y} mousedown 1");
            RunFrames(2);
            Xdotool("mouseup 1");
            RunFrames(2);
        }

        /// <summary>
        /// Back to the entry screen from wherever a test left the app.
        /// </summary>
        public void ReturnToEntryScreen()
        {
            if (Game.GameState != GameStateEnum.Demo)
                QuitToEntryScreen();
            var menu = new UIControl[] { Game.CharacterSelectScreen, Game.HighScoreScreen, Game.StatisticsScreen, Game.SettingsScreen, Game.GameOverScreen }
                .FirstOrDefault(screen => screen != null && !screen.IsHidden);
            if (menu != null)
                Click((UIControl)((dynamic)menu).BackButton);
            RunUntil(() => !Game.EntryScreen.IsHidden);
        }

        /// <summary>
        /// From the entry screen, through character select, into a game with the bird.
        /// </summary>
        public void Play(BirdCharacter bird)
        {
            Click(Game.EntryScreen.QuickPlayButton);
            RunUntil(() => Game.CharacterSelectScreen != null && !Game.CharacterSelectScreen.IsHidden);
            var screen = (CharacterSelectScreen)Game.CharacterSelectScreen;
            Click(screen.CharacterButtons.Single(b => b.Bird.Id == bird.Id));
            RunUntil(() => Game.GameState == GameStateEnum.Running);
        }

        /// <summary>
        /// From a game, through pause, restart and the game-over screen, back to the entry screen.
        /// </summary>
        public void QuitToEntryScreen()
        {
            if (Game.GameState == GameStateEnum.Running || Game.GameState == GameStateEnum.Ending)
                Click(Game.GameplayScreen.PauseButton);
            if (Game.GameState == GameStateEnum.Paused)
                Click(Game.PausedScreen.RestartButton);
            RunUntil(() => !Game.GameOverScreen.IsHidden);
            Click(Game.GameOverScreen.BackButton);
            RunUntil(() => !Game.EntryScreen.IsHidden);
        }

        static void Xdotool(string arguments)
        {
            using (var process = Process.Start("xdotool", arguments))
                process.WaitForExit();
        }

        public void Dispose()
        {
            OnMainThread(Game.Dispose);
            _mainThreadWork.CompleteAdding();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}

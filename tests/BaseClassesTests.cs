/*
 * Tests the shared base classes inside the fixture's running game. A screen change passes only
 * when exactly one screen is visible and the game is in the expected state. Clicks go to points
 * taken from control rectangles, and layout and drawing are judged by the rectangles they produce.
 * A test that plays a game saves the data as JSON and restores it afterwards, since all tests
 * share one game and its data. The high-score table and the sprite sheet are built on their own.
 */
using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BirdVsDrone;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Tweening;
using Newtonsoft.Json;
using Xunit;
using Anchor = BrimeLio.Games.BaseClasses.Portable.UI.UIControl.AnchorPointEnum;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The base classes as the game uses them: screen flow, the high-score table, clicks into controls and control layout.
    /// </summary>
    [Collection("game")]
    public class BaseClassesTests
    {
        readonly GameFixture _app;

        public BaseClassesTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        AndroidBirdVsDroneGame Game => _app.Game;

        /// <summary>
        /// Waits for the screen to show, then checks it is the only screen shown and the game's state.
        /// </summary>
        void ShowsOnly(System.Func<UIControl> screen, GameStateEnum state)
        {
            // Screens can take frames to show, and some are made only when first used. So the
            // fixture runs up to 60 times for a shown screen that is not null before the
            // comparison.
            _app.RunUntil(() => screen() != null && !screen().IsHidden, 60);
            var screens = new UIControl[] { Game.EntryScreen, Game.GameplayScreen, Game.CharacterSelectScreen, Game.PausedScreen,
                Game.HighScoreScreen, Game.StatisticsScreen, Game.SettingsScreen, Game.GameOverScreen };
            // Screens not yet made are null and are skipped. Comparing with a one-item array
            // proves that no other screen is still showing.
            Assert.Equal(new[] { screen() }, screens.Where(s => s != null && !s.IsHidden));
            Assert.Equal(state, Game.GameState);
        }

        [Theory]
        [InlineData("high scores")]
        [InlineData("settings")]
        public void A_menu_opened_from_the_entry_screen_hides_the_others_keeps_the_demo_and_back_returns(string menu)
        {
            var entry = Game.EntryScreen;
            var opens = menu == "settings" ? entry.SettingsButton : entry.HighScoresButton;
            // The screen is read through a lambda because the property can be null until its
            // button has opened it.
            System.Func<UIControl> screen = menu == "settings" ? () => Game.SettingsScreen : () => Game.HighScoreScreen;

            _app.Click(opens);
            ShowsOnly(screen, GameStateEnum.Demo);

            _app.Click(menu == "settings" ? Game.SettingsScreen.BackButton : Game.HighScoreScreen.BackButton);
            ShowsOnly(() => Game.EntryScreen, GameStateEnum.Demo);
        }

        [Fact]
        public void Choosing_a_bird_runs_the_game_pausing_shows_Paused_and_ending_it_returns_to_the_demo()
        {
            var data = (BirdVsDroneData)Game.GameData;
            // The whole save data is serialised before play, so the finally block can copy every
            // value back with PopulateObject even when a check fails partway.
            var saved = JsonConvert.SerializeObject(data);
            try
            {
                _app.Click(Game.EntryScreen.QuickPlayButton);
                ShowsOnly(() => Game.CharacterSelectScreen, GameStateEnum.Demo);

                // Choosing the first bird starts the run, and only here does the state move from
                // Demo to Running.
                _app.Click(((CharacterSelectScreen)Game.CharacterSelectScreen).CharacterButtons[0]);
                ShowsOnly(() => Game.GameplayScreen, GameStateEnum.Running);

                _app.Click(Game.GameplayScreen.PauseButton);
                ShowsOnly(() => Game.PausedScreen, GameStateEnum.Paused);

                // Restarting from the paused screen ends the run, so the game over screen follows
                // with the game back in Demo.
                _app.Click(Game.PausedScreen.RestartButton);
                ShowsOnly(() => Game.GameOverScreen, GameStateEnum.Demo);

                _app.Click(Game.GameOverScreen.BackButton);
                ShowsOnly(() => Game.EntryScreen, GameStateEnum.Demo);
            }
            finally
            {
                JsonConvert.PopulateObject(saved, data);
            }
        }

        [Fact]
        public void A_click_runs_only_the_handler_of_a_shown_control_whose_rectangle_holds_it()
        {
            // The menus move with the camera, so the point is taken at the click.
            System.Func<float, Vector2> belowSettingsBottom = by =>
            {
                var settings = Game.EntryScreen.SettingsButton.GetDestinationRectangle().Item1;
                return new Vector2(settings.Center.X, settings.Bottom + by);
            };

            // Six pixels below the settings button's bottom edge lies outside it, so nothing
            // opens.
            _app.Click(() => belowSettingsBottom(6));
            // The pause button's screen is hidden, so this click must do nothing either, and the
            // entry screen stays the only one shown.
            _app.Click(Game.GameplayScreen.PauseButton);   // on the hidden gameplay screen
            ShowsOnly(() => Game.EntryScreen, GameStateEnum.Demo);

            // Six pixels above the bottom edge is inside the button, so settings opens.
            _app.Click(() => belowSettingsBottom(-6));
            ShowsOnly(() => Game.SettingsScreen, GameStateEnum.Demo);

            _app.Click(Game.SettingsScreen.BackButton);
            ShowsOnly(() => Game.EntryScreen, GameStateEnum.Demo);
        }

        [Theory]
        [InlineData(700, 0, new[] { 700, 600, 500, 400, 300, 200 })]   // a new best
        [InlineData(450, 2, new[] { 600, 500, 450, 400, 300, 200 })]
        [InlineData(400, 3, new[] { 600, 500, 400, 400, 300, 200 })]   // a tie goes below the equal score
        [InlineData(150, 5, new[] { 600, 500, 400, 300, 200, 150 })]
        [InlineData(100, -1, new[] { 600, 500, 400, 300, 200, 100 })]  // a tie with the last places nowhere
        [InlineData(50, -1, new[] { 600, 500, 400, 300, 200, 100 })]
        public void A_score_goes_above_the_first_lower_score_pushing_the_rest_down_and_the_last_off(int score, int placement, int[] table)
        {
            var scores = new LocalHighScoreTable();
            scores.InitializeNewHighScoreTable();
            // This fills the six places with 600 down to 100, in steps of 100.
            for (int i = 0; i < scores.Scores.Length; i++)
                scores.Scores[i].Score = 600 - 100 * i;
            var entry = new LocalHighScore { Score = score, Name = "YOU" };

            // InsertScore returns the zero-based place, or -1 when the score is not placed. For
            // example, 450 passes 600 and 500 and lands at index 2, which pushes 100 off the end.
            // An equal score goes after the one already there, so 100 ties the last place and is
            // left out.
            Assert.Equal(placement, scores.InsertScore(entry));

            Assert.Equal(table, scores.Scores.Select(s => s.Score));
            // The entry is in the table exactly when it was given a place.
            Assert.Equal(placement >= 0, scores.Scores.Contains(entry));
        }

        [Fact]
        public void The_characters_of_a_container_are_made_once_and_found_by_id()
        {
            var birds = GameCharacters<GameCharacter>.GetAllCharacters(typeof(PlayerCharacters));

            // Asking twice for the same container type gives the same array, so the characters are
            // built once. GetCharacter then finds an entry in that array by its Id.
            Assert.Same(birds, GameCharacters<GameCharacter>.GetAllCharacters(typeof(PlayerCharacters)));
            Assert.Same(birds[2], GameCharacters<GameCharacter>.GetCharacter(typeof(PlayerCharacters), birds[2].Id));
        }

        [Fact]
        public void A_later_animation_frame_and_a_message_are_drawn_centred_on_their_place()
        {
            // Plays a fresh two-frame animation, draws it as told, and returns the bounds of the
            // pixels that were drawn.
            Rectangle DrawSecondFrame(System.Action<SpriteBatch, SingleTextureAnimation> draw) => _app.DrawnBounds(batch =>
            {
                // A 16 by 8 all-white texture holds two 8 by 8 frames side by side, so every pixel
                // of a frame shows in the bounds.
                var sheet = new Texture2D(batch.GraphicsDevice, 16, 8);   // two 8 x 8 frames
                sheet.SetData(Enumerable.Repeat(Color.White, 16 * 8).ToArray());
                var frames = new SingleTextureAnimation(sheet, 1000, 2, false, SpriteEffects.None, 1, 0, new Vector2(100, 100));
                frames.PlayAnimation(new GameTime());
                draw(batch, frames);
            });
            var message = (MessageSprite)Game.NewSpriteBaseHelper(new MessageSprite("MM", Game.NormalFont, Color.White), Game.World);

            // An 8 by 8 frame centred on (100, 100) covers 96 to 104 on both axes.
            Assert.Equal(new Rectangle(96, 96, 8, 8), DrawSecondFrame((batch, frames) => frames.Draw(batch)));
            // With a 16 by 16 destination at (100, 100), the frame is centred on that point too
            // and covers 92 to 108.
            Assert.Equal(new Rectangle(92, 92, 16, 16), DrawSecondFrame((batch, frames) => frames.Draw(batch, new Rectangle(100, 100, 16, 16), Color.White, 0)));
            // The message drawn at (128, 128) must be centred across within 4 pixels of that
            // point.
            Assert.InRange(_app.DrawnBounds(batch => message.Draw(batch, new Point(128, 128))).Center.X, 124, 132);
        }

        [Fact]
        public void A_counting_label_ends_on_its_target()
        {
            var label = new TweenedTextLabel<float>(Game, Anchor.Center, Game.NormalFont, "0", Color.White, Game.EntryScreen, 1f,
                EasingFunctions.Linear, formatString: "{0:0.0}");
            // The target is 5 and the tween is linear over one second. The two updates below pass
            // elapsed times of 0.5 s and 0.6 s, 1.1 s in all, so the tween has ended, and the
            // format string shows one decimal: 5.0.
            label.TargetLabelValue = 5;

            // Drawing needs the graphics device, so it runs on the main thread through the
            // fixture.
            _app.OnMainThread(() =>
            {
                using (var batch = new SpriteBatch(Game.GraphicsDevice))
                {
                    batch.Begin();
                    foreach (var seconds in new[] { 0.5, 0.6 })
                    {
                        label.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(seconds)));
                        label.Draw(batch);
                    }
                    batch.End();
                }
            });

            Assert.Equal("5.0", label.Label);
        }

        /// <summary>
        /// Each row gives three pairs: the share of the parent's size at which the anchor sits, the
        /// share of the label's own size that the origin moves it by, and the sign of the margin.
        /// The offset is always added. For example, BottomRight with no origin puts X at area.X +
        /// area.Width - size.X - 10 + 3. A null origin acts like the anchor itself, and the margin
        /// is dropped on an axis where the label is centred.
        /// </summary>
        [Theory]
        [InlineData(Anchor.TopLeft, null, 0f, 0f, 0f, 0f, 1f, 1f)]
        [InlineData(Anchor.TopCenter, null, 0.5f, 0f, -0.5f, 0f, 0f, 1f)]     // centred across: no side margins
        [InlineData(Anchor.Center, null, 0.5f, 0.5f, -0.5f, -0.5f, 0f, 0f)]
        [InlineData(Anchor.BottomRight, null, 1f, 1f, -1f, -1f, -1f, -1f)]
        [InlineData(Anchor.TopLeft, Anchor.Center, 0f, 0f, -0.5f, -0.5f, 1f, 1f)]
        [InlineData(Anchor.BottomRight, Anchor.TopLeft, 1f, 1f, 0f, 0f, -1f, -1f)]
        public void A_control_sits_at_its_anchor_in_the_parent_placed_by_its_origin_then_margin_and_offset(
            Anchor anchor, Anchor? origin, float alongParentX, float alongParentY, float ofSizeX, float ofSizeY, float marginX, float marginY)
        {
            var parent = Game.EntryScreen;
            var label = new TextLabel(Game, anchor, Game.NormalFont, "layout", Color.White, parent, origin,
                margin: new Vector2(10, 20), offset: new Vector2(3, 4));

            var area = parent.GetDestinationRectangle().Item1;
            var size = label.GetSize();
            var placed = label.GetDestinationRectangle().Item1;

            Assert.Equal(area.X + alongParentX * area.Width + ofSizeX * size.X + marginX * 10 + 3, placed.X, 2);
            Assert.Equal(area.Y + alongParentY * area.Height + ofSizeY * size.Y + marginY * 20 + 4, placed.Y, 2);
            // The rectangle keeps the label's measured size; only its position changes.
            Assert.Equal(size, new Vector2(placed.Width, placed.Height));
        }
    }
}

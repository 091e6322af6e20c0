namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the core over-arching values that should be stored for any game.
    /// </summary>
    /// <typeparam name="VALS">The values embedded in a particular game</typeparam>
    public interface IBaseGameData<VALS, HST, HS>
        where HST : HighScoreTable<HS>
        where HS : HighScore
    {
        /// <summary>
        /// Updates the game data.
        /// </summary>
        /// <param name="values">The values.</param>
        void UpdateGameData(VALS values);

        /// <summary>
        /// Gets or sets the type of the game network provider as defined by the external library.
        /// </summary>
        /// <value>
        /// The type of the game network.
        /// </value>
        GameNetworkType SignedIntoGameNetwork { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [auto sign into game network].
        /// </summary>
        /// <value>
        /// <c>true</c> if [auto sign into game network]; otherwise, <c>false</c>.
        /// </value>
        bool AutoSignIntoGameNetwork { get; set; }

        /// <summary>
        /// Gets or sets the touch control in use by the player.
        /// </summary>
        /// <value>
        /// The touch control.
        /// </value>
        GamePlayer.TouchControlMethod ChosenControlMethod{ get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use external controller].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use external controller]; otherwise, <c>false</c>.
        /// </value>
        bool UseExternalController{ get; set; }

        /// <summary>
        /// Gets the first game indicator.
        /// </summary>
        /// <value>
        /// The first game indicator.
        /// </value>
        bool IsFirstGame { get; }


        /// <summary>
        /// Starts the new save data.  Data should be set to default values after calling this method.
        /// </summary>
        void StartNewData();

        /// <summary>
        /// Gets the local high scores on the device.
        /// </summary>
        /// <value>
        /// The local high scores and associated data.
        /// </value>
        HST LocalHighScores { get; }

        /// <summary>
        /// Gets or sets the local high scores the player has "broken" during the game.  They are
        /// stored here so that the global high score can be updated.
        /// </summary>
        /// <value>
        /// The local high scores broken.
        /// </value>
        int LocalHighScoresBroken { get; set; }

        /// <summary>
        /// Gets or sets the amount of games played.
        /// </summary>
        /// <value>
        /// The games played.
        /// </value>
        int GamesPlayed { get; set; }

        /// <summary>
        /// Gets the achievements the player has unlocked within the game.
        /// </summary>
        /// <value>
        /// The achievements array
        /// </value>
        Achievement[] Achievements { get; }

        /// <summary>
        /// Gets or sets the sfx channel sound volume.
        /// </summary>
        /// <value>
        /// The sfx volume.
        /// </value>
        int SfxVolume { get; set; }

        /// <summary>
        /// Gets or sets the music channel sound volume.
        /// </summary>
        /// <value>
        /// The music volume.
        /// </value>
        int MusicVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [hide gameplay overlay screen].
        /// </summary>
        /// <value>
        /// <c>true</c> if [hide gameplay overlay screen]; otherwise, <c>false</c>.
        /// </value>
        bool HideGameplayOverlayScreen { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show fire button].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show fire button]; otherwise, <c>false</c>.
        /// </value>
        bool ShowFireButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [replay tutorial].
        /// </summary>
        /// <value>
        /// <c>true</c> if [replay tutorial]; otherwise, <c>false</c>.
        /// </value>
        bool ReplayTutorial { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is purchased.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is purchased; otherwise, <c>false</c>.
        /// </value>
        bool IsPurchased { get; set; }
    }
}

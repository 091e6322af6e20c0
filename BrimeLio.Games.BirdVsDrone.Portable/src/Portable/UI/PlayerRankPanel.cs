/*
 * Builds a text-only panel showing the player's XP and rank title. XP is pulled from a
 * caller-supplied delegate each time the panel is refreshed. Refresh runs whenever the panel is
 * un-hidden, rewriting both labels. The rank title comes from the shared Rank table.
 */
using System;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.UI
{
    /// <summary>
    /// Shows the player's XP and rank title. The XP value comes from the getXP delegate.
    /// </summary>
    public class PlayerRankPanel : Button
    {
        private BirdVsDroneGame _game;
        private SpriteFont _font;
        private Func<int> _getXP;

        /// <summary>
        /// The base button gets a null texture, so only the child labels are drawn.
        /// </summary>
        public PlayerRankPanel(PhysicsGame physicsGame, AnchorPointEnum anchor, UIControl parent,Func<int> getXP, Vector2? margin = null, Vector2? offset = null)
            : base(physicsGame, anchor, (Texture2D)null, parent, AnchorPointEnum.LeftCenter, margin, offset)
        {
            _game = physicsGame as BirdVsDroneGame;
            _font = _game.SubheadingFont;
            _getXP = getXP;
            XPLabel = new TextLabel(_game, AnchorPointEnum.TopLeft, _font, "xp: ", Color.White, this, AnchorPointEnum.TopLeft, null, Vector2.Zero);
            // The rank label sits 96 pixels below the XP label. Both labels are anchored to the
            // panel's top left.
            RankLabel = new TextLabel(_game, AnchorPointEnum.TopLeft, _font, "rank: ", Color.White, this, AnchorPointEnum.TopLeft, null, new Vector2(0, 96));
            Children.Add(XPLabel);
            Children.Add(RankLabel);
        }

        public TextLabel XPLabel { get; private set; }
        
        public TextLabel XPText { get; private set; }
        
        public TextLabel RankLabel { get; private set; }
        
        public TextLabel RankText { get; private set; }

        public override bool IsHidden
        {
            get
            {
                return base.IsHidden;
            }
            set
            {
                base.IsHidden = value;
                // Showing the panel rereads XP, so the labels are current each time it appears.
                if (IsHidden == false)
                {
                    Refresh();
                }
            }
        }
        public virtual void Refresh()
        {
            // XP is read once here and passed on, so both labels use the same value even if the
            // source changes meanwhile.
            int xp = _getXP();
            this.XPLabel.Label = string.Format("xp: {0}", GetXPString(xp));
            this.RankLabel.Label = string.Format("rank: {0}", XPToRank(xp));
        }

        public override void Draw(SpriteBatch s)
        {
            if (DrawingScaleTween != null)
            {
                // Both labels are given the panel's tweened scale so they grow and shrink with it.
                this.XPLabel.DrawingScale = this.RankLabel.DrawingScale = this.DrawingScaleTween.TweenedValue;
            }
            base.Draw(s);
        }

        /// <summary>
        /// Negative xp makes Rank.GetRankForXP throw ArgumentException, which passes through this
        /// method.
        /// </summary>
        public static string XPToRank(int xp)
        {
            return Rank.GetRankForXP(xp).Title;
        }

        private string GetXPString(int? count = null)
        {
            // Formats with group separators and no decimals under the current culture, so 12345
            // becomes "12,345" in en-US. A null count falls back to a fresh read from the
            // delegate.
            return string.Format("{0:n0}", count ?? _getXP());
        }
    }
}

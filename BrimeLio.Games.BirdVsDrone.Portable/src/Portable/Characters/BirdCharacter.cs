/*
 * Defines the shared base for playable birds: per-bird stats and metadata as properties, most with
 * defaults a subclass may override, plus builders that assemble a bird's layered sprite from
 * content folders. GetTextureAnimation builds a composite with no parent sprite and also loads the
 * ability icon. The four public pose methods all route through the private GetAnimation, passing a
 * folder name and frame settings. Each builder call loads its textures through the given
 * ContentManager and returns new animation objects, so callers never share one composite.
 * BaseSpeed derives from a constant and SpeedScale, and WeaponAbilities is a lazily built static
 * list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Extensions;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    /// <summary>
    /// Base for playable birds; each stat scale defaults to 1 so a subclass overrides only what
    /// differs.
    /// </summary>
    public abstract class BirdCharacter : GameCharacter
    {
        public abstract int UnlockNumber { get; }
        public abstract bool RequiresPremium { get; }
        public abstract string AbilityIconTexture { get; }
        public abstract int AbilityIconFrames { get; }
        public abstract float AbilityIconFrametime { get; }
        public abstract string Description { get; }
        /// <summary>
        /// The order of these members sets their underlying integer values, so moving one changes
        /// any value stored or compared as a number.
        /// </summary>
        public enum BirdSpecialAbilityEnum
        {
            Speeding,
            Bullets,
            HomingMissiles,
            Mines,
            Lightning,
            ThreeWayBullets
        }

        /// <summary>
        /// BaseSpeed multiplies the maximum ship speed by this value, so a scale below 1 makes a
        /// slower bird.
        /// </summary>
        public virtual float SpeedScale
        {
            get { return 1f; }
        }

        /// <summary>
        /// The default comes from a shared constant, so a bird that does not override it speeds up
        /// by the same factor as the others.
        /// </summary>
        public virtual float SpeedIncreaseFactor
        {
            get { return Constants.SHIP_SPEEDING_INCREASE_FACTOR; }
        }

        public virtual float ExtraZoomFactorOnSpeedIncrease
        {
            get { return 1f; }
        }

        public virtual float TurnScale
        {
            get { return 1f; }
        }

        public virtual float StaminaScale
        {
            get { return 1f; }
        }

        public virtual float FoodScale
        {
            get { return 1f; }
        }

        public virtual float PoisonScale
        {
            get { return 1f; }
        }

        /// <summary>
        /// The default Speeding is not in WeaponAbilities, so a bird that keeps it fires nothing.
        /// </summary>
        public virtual BirdSpecialAbilityEnum SpecialAbility
        {
            get { return BirdSpecialAbilityEnum.Speeding; }
        }

        public virtual float SpecialAbilityCost
        {
            get { return 1f; }
        }

        /// <summary>
        /// The White default leaves the body and first wing layer in their texture colours, while
        /// SecondaryColor's Black default turns the second wing layer fully black.
        /// </summary>
        public virtual Color PrimaryColor
        {
            get { return Color.White; }
        }

        public virtual Color SecondaryColor
        {
            get { return Color.Black; }
        }

        public virtual bool LockOntoEnemyTargets { get { return true; } }

        /// <summary>
        /// Only GetTextureAnimation assigns this, and each call replaces it with a new instance.
        /// </summary>
        public ITextureAnimation AbilityIconAnimation { get; private set; } 

        /// <summary>
        /// Also sets AbilityIconAnimation as a side effect, so that property stays null until this
        /// method runs.
        /// </summary>
        public CompositeTextureAnimation GetTextureAnimation(ContentManager content, bool looping = false, float frameTime = 0f, SpriteEffects spriteEffects = SpriteEffects.None, int startFrame = 0, int frameBorderWidth = 0, int numberOfFrames = 1)
        {
            // Always loads the straight-ahead artwork, whichever pose the caller wants.
            var textureFolderName = "Ahead";
            // The icon always loops and takes its frame time and count from the Ability
            // properties, ignoring the looping, frameTime and spriteEffects arguments that the
            // body layers use.
            AbilityIconAnimation = new SingleTextureAnimation(content.Load<Texture2D>(AbilityIconTexture), AbilityIconFrametime, AbilityIconFrames, true, SpriteEffects.None, 0, 1);
            // Layer order is body, eyes, wings_1, wings_2, beak; body and first wings take
            // PrimaryColor, second wings take SecondaryColor.
            var compositeAnimation = new CompositeTextureAnimation(new SingleTextureAnimation(content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/body", textureFolderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = PrimaryColor });
            // A White tint leaves the eyes in their texture colours, so bird colours never reach
            // the eyes or beak.
            var eyes = new SingleTextureAnimation(content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/eyes", textureFolderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = Color.White };
            compositeAnimation.AddChildAnimation(eyes);
            var wings1 = new SingleTextureAnimation(content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/wings_1", textureFolderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = PrimaryColor };
            compositeAnimation.AddChildAnimation(wings1);
            var wings2 = new SingleTextureAnimation(content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/wings_2", textureFolderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = SecondaryColor };
            compositeAnimation.AddChildAnimation(wings2);
            var beak = new SingleTextureAnimation(content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/beak", textureFolderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = Color.White };
            compositeAnimation.AddChildAnimation(beak);

            // The caller gets only the composite; the icon is reached through
            // AbilityIconAnimation.
            return compositeAnimation;
        }

        public ISpriteAnimation GetStraightAheadAnimation(SpriteBase parent, ContentManager content)
        {
            // With every other argument at its default, this is a single non-looping frame with
            // frameTime 0, a still pose.
            return GetAnimation(parent, content, folderName: "Ahead");
        }

        /// <summary>
        /// All five layers share frame settings, so every part texture in a folder must hold the
        /// same frame count.
        /// </summary>
        private ISpriteAnimation GetAnimation(SpriteBase parent, ContentManager content, string folderName, bool looping = false, float frameTime = 0f, SpriteEffects spriteEffects = SpriteEffects.None, int startFrame = 0, int frameBorderWidth = 0, int numberOfFrames = 1)
        {
            // Unlike GetTextureAnimation, every layer here is bound to the parent sprite, and
            // AbilityIconAnimation is left untouched.
            var compositeAnimation = new CompositeSpriteAnimation(new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/body", folderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = PrimaryColor });
            var eyes = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/eyes", folderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = Color.White };
            compositeAnimation.AddChildAnimation(eyes);
            var wings1 = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/wings_1", folderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = PrimaryColor };
            compositeAnimation.AddChildAnimation(wings1);
            var wings2 = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/wings_2", folderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) {Color = SecondaryColor};
            compositeAnimation.AddChildAnimation(wings2);
            var beak = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/Birds/{0}/beak", folderName)), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) {Color = Color.White};
            compositeAnimation.AddChildAnimation(beak);

            return compositeAnimation;
        }

        public ISpriteAnimation GetRotateLeftAnimation(SpriteBase parent, ContentManager content)
        {
            // Left and right turns share the TurnIn art; the right turn is the same four frames
            // mirrored, 150 each, starting at frame 1.
            return GetAnimation(parent, content, "TurnIn", false, 150f, SpriteEffects.None, 1, 0, 4);
        }

        public ISpriteAnimation GetRotateRightAnimation(SpriteBase parent, ContentManager content)
        {
            // Only SpriteEffects differs from the left turn, so both turns stay in step frame for
            // frame.
            return GetAnimation(parent, content, "TurnIn", false, 150f, SpriteEffects.FlipHorizontally, 1, 0, 4);
        }

        public ISpriteAnimation GetSpeedingAnimation(SpriteBase parent, ContentManager content)
        {
            // Two Swoop frames at frameTime 1, starting at frame 1, not looping.
            return GetAnimation(parent, content, "Swoop", frameTime: 1f, startFrame: 1, numberOfFrames: 2);
        }

        /// <summary>
        /// Stays null until WeaponAbilities is first read.
        /// </summary>
        private static BirdSpecialAbilityEnum[] _weaponAbilities;

        /// <summary>
        /// Abilities that fire weapons; Speeding and Lightning are left out. Built once on first
        /// read and shared.
        /// </summary>
        public static BirdSpecialAbilityEnum[] WeaponAbilities
        {
            get
            {
                if (_weaponAbilities == null)
                {
                    _weaponAbilities = new []
                    {
                        BirdSpecialAbilityEnum.Bullets,
                        BirdSpecialAbilityEnum.HomingMissiles,
                        BirdSpecialAbilityEnum.Mines,
                        BirdSpecialAbilityEnum.ThreeWayBullets,
                    };
                }

                // Every reader gets the same array instance, so writing into it changes what all
                // later readers see.
                return _weaponAbilities;
            }
        }

        /// <summary>
        /// SpeedIncreaseFactor is not applied here, so this is the speed before any boost.
        /// </summary>
        public float BaseSpeed
        {
            // For example, a SpeedScale of 1.2 gives a base speed of 60.
            get { return Constants.SHIP_MAX_SPEED*SpeedScale; }
        }

        /// <summary>
        /// The explosion is a single untinted texture, independent of PrimaryColor and
        /// SecondaryColor.
        /// </summary>
        public SingleSpriteAnimation GetExplodingAnimation(SpriteBase parent, ContentManager content)
        {
            // Nine-frame small explosion at 150 per frame that plays once.
            return new SingleSpriteAnimation(parent, content.Load<Texture2D>("Sprites/Explosions/small"), 150f, 9, false, SpriteEffects.None, 0, 0);
        }

        /// <summary>
        /// Unlike the other metadata this has a setter, and it is false until something sets it.
        /// </summary>
        public virtual bool RequiresBeaten { get; set; }
    }
}

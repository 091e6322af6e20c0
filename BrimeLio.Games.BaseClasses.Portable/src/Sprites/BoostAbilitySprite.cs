/*
 * Non-aggressive ability that puts the triggering ship into the SpecialAbility state. While the
 * ship stays in that state, it scales the ship's maximum speed by SpeedIncreaseFactor.
 */
using FarseerPhysics.Dynamics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class BoostAbilitySprite<C,E> : AbilitySprite<C,E> 
        where C:GameCharacters<GameCharacter>
        where E : GameCharacters<GameCharacter>
    {
        /// <summary>
        /// Multiplier applied to max speed during the special state. It is 0 until a subclass sets
        /// it.
        /// </summary>
        public float SpeedIncreaseFactor { get; protected set; }


        public BoostAbilitySprite(PhysicsGame game, TextureSpriteBase<C,E> sprite, World world) : base(game, sprite, world)
        {
        }

        public override bool IsAggressive
        {
            get {  return false; }
        }

        public override void TriggerSpecialAbility(TextureSpriteBase<C,E> source, Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.TriggerSpecialAbility(source, gameTime);
            // Runs after the base has stamped the start time. InfluenceMaxSpeed keys off this
            // state.
            source.ShipState = TextureSpriteBase<C,E>.ShipStateEnum.SpecialAbility;
        }

        public override float InfluenceMaxSpeed(TextureSpriteBase<C,E> source, float maxSpeedIn)
        {
            var newMaxSpeed = maxSpeedIn;
            if (source.ShipState == TextureSpriteBase<C,E>.ShipStateEnum.SpecialAbility)
            {
                // For example, a limit of 200 with a factor of 1.5 gives 300. In any other state,
                // 200 comes back unchanged.
                newMaxSpeed = maxSpeedIn*SpeedIncreaseFactor;
            }

            return newMaxSpeed;
        }
    }
}

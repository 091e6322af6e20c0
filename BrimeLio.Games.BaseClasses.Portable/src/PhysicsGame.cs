/*
 * Base game that owns a Farseer physics World and the list of physical sprites updated each frame.
 * Sprites are not added or removed directly: requests are queued and applied around the physics
 * step in Update2. New sprites join after the current sprites have updated, and removals take
 * effect after World.Step. Subclasses provide zoom, gravity, world bounds and the ads and network
 * providers. The World is created in Construct and the Camera in LoadContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Tweening;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class PhysicsGame : GameBase
    {
        /// <summary>
        /// Holds each queued removal together with its reason. A sprite appears here at most once.
        /// </summary>
        private List<Tuple<SpriteBase, SpriteBase.SpriteRemovedReason>> _pendingRemovals = new List<Tuple<SpriteBase, SpriteBase.SpriteRemovedReason>>(10);
        /// <summary>
        /// Holds queued additions so that _physicalSprites is not changed by callers during the
        /// update pass.
        /// </summary>
        private List<SpriteBase> _pendingAdditions = new List<SpriteBase>(10);

        private List<SpriteBase> _physicalSprites = new List<SpriteBase>();

        public PhysicsGame(SupportedPlatform platform, DeviceFormFactor formFactor, GameStateEnum initialState, IDeviceInfo deviceInfo)
            : base(platform, formFactor, initialState)
        {
            this._physicalSprites = new List<SpriteBase>();
            this.DeviceInfo = deviceInfo;
            this.BaseClasses_PerformanceMonitor = new BaseClasses_PerformanceMonitor(this, "PhysicsGame");
        }

        /// <summary>
        /// For example, BaseZoom 1 with a camera zoom of 2 gives 0.5.
        /// </summary>
        public virtual float UnzoomFactor
        {
            get
            {
                return this.BaseZoom / this.Camera.Zoom;
            }
        }

        public float TargetZoom { get; set; }

        /// <summary>
        /// Returns the next zoom one step toward TargetZoom without applying it. Zooming out closes
        /// a tenth of the gap and zooming in closes a seventy-fifth: zoom 2 with target 1 gives
        /// 1.9, while zoom 2 with target 3 gives about 2.0133.
        /// </summary>
        public float GetUpdatedZoom()
        {
            float divideBy;
            if (this.TargetZoom < Camera.Zoom)
            {
                divideBy = 10.0f;
            }
            else
            {
                divideBy = 75.0f;
            }
            return Camera.Zoom - ((Camera.Zoom - TargetZoom) / divideBy);
        }

        public EasingFunction CameraZoomEasingFunction { get; set; }
        public float CameraZoomEasingDuration { get; set; }

        public BaseClasses_PerformanceMonitor BaseClasses_PerformanceMonitor { get; private set; }
        public IDeviceInfo DeviceInfo { get; }
        protected IEnumerable<SpriteBase> PhysicalSprites
        {
            get
            {
                return this._physicalSprites;
            }
        }
        public World World { get; protected set; }
        protected abstract float BaseZoom { get; }
        protected abstract Vector2 WorldGravity { get; }
        public abstract Rectangle PixelWorldBoundary { get; }
        public abstract float Zoom { get; }
        /// <summary>
        /// Maps a game volume level linearly to a float: 7 gives 0.7. Subclasses may override it.
        /// </summary>
        public virtual float GameMusicVolumeToMediaPlayerVolume(int musicVolume)
        {
            return musicVolume / 10.0f;
        }
        public virtual float GameSfxVolumeToSfxVolume(int sfxVolume)
        {
            return sfxVolume / 10.0f;
        }

        public abstract IGameNetworkProvider GameNetworkProvider { get; }
        public abstract IAdsProvider AdsProvider { get; }
        public void AddPhysicalSprite(SpriteBase sprite)
        {
            this._pendingAdditions.Add(sprite);
        }
        public void AddPhysicalSprites(IEnumerable<SpriteBase> sprites)
        {
            foreach (var s in sprites)
            {
                this._pendingAdditions.Add(s);
            }
        }
        private void AddPendingPhysicalSprites()
        {
            foreach (var q in this._pendingAdditions)
            {
                this._physicalSprites.Add(q);
            }
            this._pendingAdditions.Clear();
        }
        public void RemovePhysicalSprite(SpriteBase sprite, SpriteBase.SpriteRemovedReason reason = SpriteBase.SpriteRemovedReason.Unknown)
        {
            // Repeated removal requests for the same sprite are ignored, so the first reason given
            // is the one kept.
            if (!this._pendingRemovals.Any(t => t.Item1 == sprite))
            {
                this._pendingRemovals.Add(new Tuple<SpriteBase, SpriteBase.SpriteRemovedReason>(sprite, reason));
            }
        }
        /// <summary>
        /// For each queued sprite, removes it from the list, marks it removed with its reason and
        /// calls OnRemoved. Its body is taken out of the World only if the sprite is not pooled.
        /// </summary>
        private void RemovePendingPhysicalSprites()
        {
            foreach (var q in this._pendingRemovals)
            {
                this._physicalSprites.Remove(q.Item1);
                q.Item1.IsRemoved = true;
                q.Item1.IsRemovedReason = q.Item2;
                q.Item1.OnRemoved();
                if (!q.Item1.UsesSpritePool)
                    this.World.RemoveBody(q.Item1.PhysicalBody);
            }
            this._pendingRemovals.Clear();
        }


        /// <summary>
        /// The world's gravity comes from the subclass. After these settings, new fixtures start
        /// with no collision category unless one is assigned.
        /// </summary>
        protected override void Construct()
        {
            base.Construct();
            this.World = new World(this.WorldGravity);
            FarseerPhysics.Settings.UseFPECollisionCategories = true;
            FarseerPhysics.Settings.DefaultFixtureCollisionCategories = Category.None;
        }

        /// <summary>
        /// Recycled sprites are returned unchanged. Other sprites are linked to this game, its
        /// content and the given world, then initialised, and the same instance is returned.
        /// </summary>
        public SpriteBase NewSpriteBaseHelper(SpriteBase sprite, World physicalWorld)
        {
            if (!sprite.IsRecycled)
            {
                sprite.Game = this;
                sprite.Content = this.Content;
                sprite.PhysicalWorld = physicalWorld;
                sprite.Initialise();
            }
            return sprite;
        }

        protected override void LoadContent()
        {
            // The camera is created before base.LoadContent runs.
            this.Camera = new Camera2D(this.GraphicsDevice, this.Window);
            base.LoadContent();
        }

        public GameTime GameTimeThisUpdate { get; private set; }
        /// <summary>
        /// Only the Running, Demo, Paused and Ending states do work here, and they throw if no
        /// World exists. Sprites update first and queued additions are applied next. The physics
        /// then steps by the elapsed time in seconds, so 16.67 ms gives 0.01667. Queued removals
        /// are applied after the step, and the camera updates last.
        /// </summary>
        protected override void Update2(GameTime gameTime)
        {
            this.GameTimeThisUpdate = gameTime;
            switch (this.GameState)
            {
                case GameStateEnum.Running:
                case GameStateEnum.Demo:
                case GameStateEnum.Paused:
                case GameStateEnum.Ending:
                    if (this.World == null)
                        throw new ArgumentException("A Physical World is required.");
                    // Iterates backwards, so each sprite present at the start is visited once even
                    // though the list is indexed during the loop.
                    for (int i = this._physicalSprites.Count - 1; i >= 0; i--)
                    {
                        this._physicalSprites[i].Update(this.PixelWorldBoundary, gameTime);
                    }
                    this.AddPendingPhysicalSprites();
                    this.World.Step((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);
                    this.RemovePendingPhysicalSprites();
                    this.Camera.Update(gameTime);
                    break;
            }
        }
    }
}

// A plain stand-in for the Farseer Physics Engine (3.5-era API) members the game calls, written from
// its callers because no registry here serves Farseer. No physics engine is rebuilt: World.Step
// moves enabled bodies by their velocities and reports overlapping circle fixtures whose collision
// categories meet. There are no forces, no gravity, no mass and no collision response.
using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics
{
    /// <summary>
    /// Converts between display units (pixels) and simulation units by one ratio.
    /// </summary>
    public static class ConvertUnits
    {
        private static float _displayUnitsToSimUnitsRatio = 100f;
        private static float _simUnitsToDisplayUnitsRatio = 1f / _displayUnitsToSimUnitsRatio;

        public static void SetDisplayUnitToSimUnitRatio(float displayUnitsPerSimUnit)
        {
            _displayUnitsToSimUnitsRatio = displayUnitsPerSimUnit;
            _simUnitsToDisplayUnitsRatio = 1f / displayUnitsPerSimUnit;
        }

        public static Vector2 ToDisplayUnits(Vector2 simUnits)
        {
            return simUnits * _displayUnitsToSimUnitsRatio;
        }

        public static Vector3 ToDisplayUnits(Vector3 simUnits)
        {
            return simUnits * _displayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToSimUnits(Vector2 displayUnits)
        {
            return displayUnits * _simUnitsToDisplayUnitsRatio;
        }

        public static float ToSimUnits(float displayUnits)
        {
            return displayUnits * _simUnitsToDisplayUnitsRatio;
        }

        public static float ToSimUnits(int displayUnits)
        {
            return displayUnits * _simUnitsToDisplayUnitsRatio;
        }
    }

    /// <summary>
    /// Global settings. The step always uses the FPE filtering rule that the game switches on
    /// (either side's CollidesWith meeting the other's category), so UseFPECollisionCategories is
    /// only stored.
    /// </summary>
    public static class Settings
    {
        public static bool UseFPECollisionCategories;

        /// <summary>
        /// The CollisionCategories a new body starts with.
        /// </summary>
        public static Category DefaultFixtureCollisionCategories = Category.Cat1;
    }
}

namespace FarseerPhysics.Dynamics
{
    [Flags]
    public enum Category
    {
        None = 0,
        All = int.MaxValue,
        Cat1 = 1 << 0,
        Cat2 = 1 << 1,
        Cat3 = 1 << 2,
        Cat4 = 1 << 3,
        Cat5 = 1 << 4,
        Cat6 = 1 << 5,
        Cat7 = 1 << 6,
        Cat8 = 1 << 7,
        Cat9 = 1 << 8,
        Cat10 = 1 << 9,
        Cat11 = 1 << 10,
        Cat12 = 1 << 11,
        Cat13 = 1 << 12,
        Cat14 = 1 << 13,
        Cat15 = 1 << 14,
        Cat16 = 1 << 15,
        Cat17 = 1 << 16,
        Cat18 = 1 << 17,
        Cat19 = 1 << 18,
        Cat20 = 1 << 19,
        Cat21 = 1 << 20,
        Cat22 = 1 << 21,
        Cat23 = 1 << 22,
        Cat24 = 1 << 23,
        Cat25 = 1 << 24,
        Cat26 = 1 << 25,
        Cat27 = 1 << 26,
        Cat28 = 1 << 27,
        Cat29 = 1 << 28,
        Cat30 = 1 << 29,
        Cat31 = 1 << 30
    }

    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }

    /// <summary>
    /// Returning false rejects the contact (Contact.Enabled becomes false); nothing else follows.
    /// </summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    /// <summary>
    /// Holds the bodies and steps them. The gravity passed in is not applied.
    /// </summary>
    public class World
    {
        internal readonly List<Body> Bodies = new List<Body>();

        public World(Vector2 gravity)
        {
        }

        internal void AddBody(Body body)
        {
            if (body.World != this)
            {
                body.World = this;
                Bodies.Add(body);
            }
        }

        /// <summary>
        /// Takes the body out of the world; it never collides again. Safe to call from a collision
        /// handler during Step.
        /// </summary>
        public void RemoveBody(Body body)
        {
            if (body != null && body.World == this)
            {
                Bodies.Remove(body);
                body.World = null;
            }
        }

        /// <summary>
        /// Moves every enabled body by its velocities, then raises OnCollision on both bodies of
        /// each overlapping pair of circle fixtures whose categories meet. Works over a snapshot of
        /// the bodies, so handlers may add or remove bodies.
        /// </summary>
        public void Step(float dt)
        {
            var bodies = Bodies.ToArray();

            foreach (var body in bodies)
            {
                if (body.Enabled)
                {
                    body.Position += body.LinearVelocity * dt;
                    body.Rotation += body.AngularVelocity * dt;
                }
            }

            for (int i = 0; i < bodies.Length; i++)
            {
                for (int j = i + 1; j < bodies.Length; j++)
                {
                    var bodyA = bodies[i];
                    var bodyB = bodies[j];
                    if (!CanMeet(bodyA, bodyB))
                    {
                        continue;
                    }

                    foreach (var fixtureA in bodyA.Fixtures.ToArray())
                    {
                        foreach (var fixtureB in bodyB.Fixtures.ToArray())
                        {
                            // Earlier handlers may have removed, disabled or re-filtered either body.
                            if (!CanMeet(bodyA, bodyB))
                            {
                                continue;
                            }

                            float reach = fixtureA.Radius + fixtureB.Radius;
                            if (Vector2.DistanceSquared(bodyA.Position, bodyB.Position) >= reach * reach)
                            {
                                continue;
                            }

                            var contact = new Contact(fixtureA, fixtureB);
                            bodyA.RaiseOnCollision(fixtureA, fixtureB, contact);
                            if (bodyA.World == this && bodyB.World == this)
                            {
                                bodyB.RaiseOnCollision(fixtureB, fixtureA, contact);
                            }
                        }
                    }
                }
            }
        }

        private bool CanMeet(Body bodyA, Body bodyB)
        {
            if (bodyA.World != this || bodyB.World != this || !bodyA.Enabled || !bodyB.Enabled)
            {
                return false;
            }

            if (bodyA.BodyType != BodyType.Dynamic && bodyB.BodyType != BodyType.Dynamic)
            {
                return false;
            }

            return (bodyA.CollidesWith & bodyB.CollisionCategories) != Category.None
                || (bodyB.CollidesWith & bodyA.CollisionCategories) != Category.None;
        }
    }

    /// <summary>
    /// A body in the world. Its CollisionCategories and CollidesWith are those of all its fixtures.
    /// A new body starts with Settings.DefaultFixtureCollisionCategories and collides with
    /// Category.All.
    /// </summary>
    public class Body
    {
        internal readonly List<Fixture> Fixtures = new List<Fixture>();

        public Body(World world, Vector2 position, float rotation, BodyType bodyType, object userdata)
        {
            Position = position;
            Rotation = rotation;
            BodyType = bodyType;
            UserData = userdata;
            Enabled = true;
            CollisionCategories = Settings.DefaultFixtureCollisionCategories;
            CollidesWith = Category.All;
            world.AddBody(this);
        }

        /// <summary>
        /// The world the body is in; null once removed.
        /// </summary>
        internal World World { get; set; }

        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public float AngularVelocity { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// Stored only.
        /// </summary>
        public bool FixedRotation { get; set; }

        public BodyType BodyType { get; set; }
        public Category CollisionCategories { get; set; }
        public Category CollidesWith { get; set; }
        public object UserData { get; set; }

        public event OnCollisionEventHandler OnCollision;

        /// <summary>
        /// Attaches a circle fixture centred on the body, radius in simulation units.
        /// </summary>
        public Fixture CreateCircleFixture(float radius)
        {
            var fixture = new Fixture(this, radius);
            Fixtures.Add(fixture);
            return fixture;
        }

        internal void RaiseOnCollision(Fixture own, Fixture other, Contact contact)
        {
            var handlers = OnCollision;
            if (handlers == null)
            {
                return;
            }

            foreach (OnCollisionEventHandler handler in handlers.GetInvocationList())
            {
                if (!handler(own, other, contact))
                {
                    contact.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// A circle centred on its body. Its categories are its body's.
    /// </summary>
    public class Fixture
    {
        internal Fixture(Body body, float radius)
        {
            Body = body;
            Radius = radius;
        }

        public Body Body { get; private set; }

        /// <summary>
        /// In simulation units.
        /// </summary>
        public float Radius { get; private set; }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// One reported overlap; Enabled is false once any handler rejected it.
    /// </summary>
    public class Contact
    {
        internal Contact(Fixture fixtureA, Fixture fixtureB)
        {
            FixtureA = fixtureA;
            FixtureB = fixtureB;
            Enabled = true;
        }

        public Fixture FixtureA { get; private set; }
        public Fixture FixtureB { get; private set; }
        public bool Enabled { get; set; }
    }
}

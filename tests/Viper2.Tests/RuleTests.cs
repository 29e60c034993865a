using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using com.draranor.BasicAnimator;
using com.draranor.BasicCamera;
using com.draranor.Interfaces;
using com.draranor.ObserverPattern;
using Xunit;

namespace com.draranor.Viper2.Tests
{
    /// <summary>
    /// The rules that the saver's flight and cameras rest on.
    /// </summary>
    public class RuleTests
    {
        static List<double> RunToEnd(Sequencer sequencer)
        {
            List<double> values = new List<double>();
            for (int i = 0; i < 1000 && sequencer.isActive(); i++)
            {
                values.Add(sequencer.update());
            }
            Assert.False(sequencer.isActive());
            return values;
        }

        [Fact]
        public void SequencerRunsThroughItsStepsToTheTarget()
        {
            Sequencer sequencer = new Sequencer(new[] { 0.1f, 0.2f }, 0.5f, new[] { 0.2f, 0.1f });
            sequencer.start(0f, 3f);
            List<double> values = RunToEnd(sequencer);

            Assert.Equal(new[] { 0.1, 0.3, 0.8 }, values.Take(3).Select(value => Math.Round(value, 4)));
            Assert.Equal(new[] { 3.0, 3.1, 3.1 }, values.Skip(values.Count - 3).Select(value => Math.Round(value, 4)));
            Assert.InRange(values.Last(), 3.0, 3.5);
        }

        [Fact]
        public void SequencerMirrorsANegativeDelta()
        {
            Sequencer sequencer = new Sequencer(new[] { 0.1f, 0.2f }, 0.5f, new[] { 0.2f, 0.1f });
            sequencer.start(1f, -3f, 2f);
            List<double> values = RunToEnd(sequencer);

            Assert.Equal(0.8, values.First(), 4);
            Assert.True(values.Zip(values.Skip(1), (earlier, later) => later <= earlier).All(falling => falling));
            Assert.InRange(values.Last(), -2.0 - 2 * 0.5, -2.0);
        }

        [Fact]
        public void SequencerRefusesWhatItCannotRun()
        {
            Sequencer sequencer = new Sequencer(new[] { 0.1f, 0.2f }, 0.5f, new[] { 0.2f, 0.1f });

            Assert.Throws<InvalidOperationException>(() => sequencer.update());
            Assert.Throws<InvalidOperationException>(() => sequencer.start(0f, -0.5f));
            Assert.Throws<InvalidOperationException>(() => sequencer.start(0f, 3f, 0f));
            // At a scale of 2 the ramps cover 1.2, so a delta of 1 would overshoot.
            Assert.Throws<InvalidOperationException>(() => sequencer.start(0f, 1f, 2f));
            sequencer.start(0f, 3f);
            Assert.Throws<InvalidOperationException>(() => sequencer.start(0f, 3f));
        }

        [Fact]
        public void VesselRefusesSpeedsOutsideItsLimits()
        {
            VesselAnimator vessel = new VesselAnimator(null);

            Assert.Throws<ArgumentOutOfRangeException>(() => vessel.climb(MathHelper.PiOver2, 0.05f));
            Assert.Throws<ArgumentOutOfRangeException>(() => vessel.roll(MathHelper.PiOver2, 2.5f));
            Assert.Throws<ArgumentOutOfRangeException>(() => vessel.turn(MathHelper.PiOver2, 0.04f));
        }

        /// <summary>
        /// Manoeuvre 0 is a climb, 1 a roll and 2 a turn, each a quarter turn.
        /// </summary>
        [Theory]
        [InlineData(0, 0.2f, 0.06f)]
        [InlineData(1, 1f, 0.07f)]
        [InlineData(2, 0.02f, 0.7f)]
        public void EachManoeuvreEndsNearItsAngleAndNotifiesOnce(int manoeuvre, float speed, float runIncrement)
        {
            VesselAnimator vessel = new VesselAnimator(null);
            List<object> notifications = new List<object>();
            vessel.attach(new Observer(notifications.Add));
            Action<float, float> start = new Action<float, float>[] { vessel.climb, vessel.roll, vessel.turn }[manoeuvre];
            Func<float> angle = new Func<float>[] { vessel.getPitch, vessel.getRoll, vessel.getYaw }[manoeuvre];
            object animation = new[] { VesselAnimator.Animation.Climb, VesselAnimator.Animation.Roll, VesselAnimator.Animation.Turn }[manoeuvre];

            start(MathHelper.PiOver2, speed);
            for (int i = 0; i < 1000 && notifications.Count == 0; i++)
            {
                // Until the update that ends it, the manoeuvre is still running.
                Assert.Throws<InvalidOperationException>(() => start(MathHelper.PiOver2, speed));
                vessel.update();
            }

            Assert.Equal(new[] { animation }, notifications);
            Assert.InRange(angle() - MathHelper.PiOver2, 0f, runIncrement * speed + 0.0001f);
            start(MathHelper.PiOver2, speed);
        }

        [Fact]
        public void VesselMovesBySpeedRotatedByItsAngles()
        {
            VesselAnimator vessel = new VesselAnimator(null);
            vessel.setSpeed(0f, 0f, 8f);
            vessel.turn(MathHelper.PiOver2, 0.02f);
            for (int i = 0; i < 200; i++)
            {
                vessel.update();
            }

            Vector3 before = vessel.getPosition();
            vessel.update();
            Vector3 after = vessel.getPosition();

            Assert.Equal(8 * Math.Sin(vessel.getYaw()), after.X - before.X, 3);
            Assert.Equal(0, after.Y - before.Y, 3);
            Assert.Equal(8 * Math.Cos(vessel.getYaw()), after.Z - before.Z, 3);
        }

        [Fact]
        public void ObserversAreCalledInAttachOrderAndDetachRemovesOneCopy()
        {
            VesselAnimator vessel = new VesselAnimator(null);
            List<string> calls = new List<string>();
            Observer first = new Observer(componentId => calls.Add("first"));
            vessel.attach(first);
            vessel.attach(new Observer(componentId => calls.Add("second")));
            vessel.attach(first);

            vessel.notify(null);
            vessel.detach(first);
            vessel.notify(null);

            Assert.Equal(new[] { "first", "second", "first", "second", "first" }, calls);
        }

        class Observer : IObserver
        {
            private readonly Action<object> call;

            public Observer(Action<object> call)
            {
                this.call = call;
            }

            public void changed(IObservable observable, object componentId)
            {
                call(componentId);
            }
        }

        /// <summary>
        /// A vessel that stands where it is put, at a yaw of a quarter turn.
        /// </summary>
        class Vessel : IVesselDataProvider
        {
            public Vector3 position;

            public Vector3 getPosition()
            {
                return position;
            }

            public float getPitch()
            {
                return 0f;
            }

            public float getRoll()
            {
                return 0f;
            }

            public float getYaw()
            {
                return MathHelper.PiOver2;
            }
        }

        /// <summary>
        /// Cameras read the viewport, which exists once the game runs.
        /// </summary>
        class CameraGame : Game
        {
            private readonly GraphicsDeviceManager graphics;
            private readonly Action<GraphicsDeviceManager> test;

            public CameraGame(Action<GraphicsDeviceManager> test)
            {
                graphics = new GraphicsDeviceManager(this);
                this.test = test;
            }

            protected override void Initialize()
            {
                Exit();
                test(graphics);
            }
        }

        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.X, actual.X, 2);
            Assert.Equal(expected.Y, actual.Y, 2);
            Assert.Equal(expected.Z, actual.Z, 2);
        }

        [Fact]
        public void FollowerCameraLooksAtTheVesselAndDrifts()
        {
            using (Game game = new CameraGame(graphics =>
            {
                Vessel vessel = new Vessel();
                Camera camera = new MovingFollowerCamera(graphics, 45f, 10f, 1500000f, new Vector3(0, 0, 100), new Vector3(1, 2, 3), vessel, Vector3.Up);
                camera.update();
                camera.update();
                vessel.position = new Vector3(50, 0, 0);

                AssertNear(new Vector3(2, 4, 106), camera.getPosition());
                AssertNear(Vector3.Zero, Vector3.Transform(camera.getPosition(), camera.getViewMatrix()));
                Vector3 target = Vector3.Transform(vessel.position, camera.getViewMatrix());
                AssertNear(new Vector3(0, 0, -Vector3.Distance(camera.getPosition(), vessel.position)), target);
            }))
            {
                game.Run();
            }
        }

        [Fact]
        public void DummyCameraTurnsAboutTheOriginByTheVesselsAngles()
        {
            using (Game game = new CameraGame(graphics =>
            {
                Camera camera = new DummyCamera(graphics, 45f, 10f, 1000000f, new Vector3(0, 0, 100), Vector3.Zero, new Vessel(), Vector3.Up);

                // A quarter turn of yaw takes (0, 0, 100) to (100, 0, 0).
                AssertNear(Vector3.Zero, Vector3.Transform(new Vector3(100, 0, 0), camera.getViewMatrix()));
                AssertNear(new Vector3(0, 0, -100), Vector3.Transform(Vector3.Zero, camera.getViewMatrix()));
            }))
            {
                game.Run();
            }
        }
    }
}

/*
 * Extends the animator with pitch, roll and yaw angles, each driven by its own Sequencer so
 * climbs, rolls and turns can overlap. climb, roll and turn check the speed range and start a
 * sequencer from the current angle. update steps each active sequencer, copies its value into the
 * angle, and notifies observers with the matching Animation object on the call where that
 * sequencer finishes. The position then moves by the speed rotated by the current angles, so speed
 * is given in the vessel's own frame.
 */
namespace com.draranor.BasicAnimator {

	using System;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using com.draranor.Interfaces;

	internal class VesselAnimator : Animator, IVesselDataProvider, IPositionProvider, IYawRollPitchProvider {

		/// <summary>
		/// Each kind is one shared static instance, and update passes it to notify, so observers
		/// receive the same object every time.
		/// </summary>
		public class Animation : Animator.Animation {
			static public VesselAnimator.Animation Climb = new VesselAnimator.Animation("Climb");
			static public VesselAnimator.Animation Roll = new VesselAnimator.Animation("Roll");
			static public VesselAnimator.Animation Turn = new VesselAnimator.Animation("Turn");
			public Animation(string name) : base(name) { }
		}

		/// <summary>
		/// The sign becomes the sequencer delta, so pull-ups lower the pitch angle and dives raise
		/// it by the same amounts.
		/// </summary>
		public const float PullUpDeltaQuarter = -(float)Math.PI / 2f;
		public const float PullUpDeltaUpsideDown = -(float)Math.PI;
		public const float PullUpDeltaLooping = -(float)Math.PI * 2f;

		public const float DiveDeltaQuarter = (float)Math.PI / 2f;
		public const float DiveDeltaUpsideDown = (float)Math.PI;
		public const float DiveDeltaLooping = (float)Math.PI * 2f;

		/// <summary>
		/// Speeds become the sequencer scaling factor, which multiplies every step. A climb needs
		/// at least (0.17 + 0.15) × speed radians, so at PullUpSpeedMaximum a quarter pull-up of
		/// about 1.571 is shorter than 2.56 and start throws.
		/// </summary>
		public const float PullUpSpeedMaximum = 8.0f;
		public const float PullUpSpeedMinimum = 0.1f;
		public const float PullUpSpeedFast = 4.0f;
		public const float PullUpSpeedMedium = 2.0f;
		public const float PullUpSpeedSlow = 1.0f;

		public const float DiveSpeedMaximum = 8.0f;
		public const float DiveSpeedMinimum = 0.1f;
		public const float DiveSpeedFast = 4.0f;
		public const float DiveSpeedMedium = 2.0f;
		public const float DiveSpeedSlow = 1.0f;

		public const float RollDeltaQuarterClockwise = (float)Math.PI / 2f;
		public const float RollDeltaHalfClockwise = (float)Math.PI;
		public const float RollDeltaFullClockwise = (float)Math.PI * 2f;
		public const float RollDeltaQuarterCounterClockwise = -(float)Math.PI / 2f;
		public const float RollDeltaHalfCounterClockwise = -(float)Math.PI;
		public const float RollDeltaFullCounterClockwise = -(float)Math.PI * 2f;

		public const float RollSpeedMaximum = 2.0f;
		public const float RollSpeedMinimum = 0.1f;
		public const float RollSpeedFast = 1.5f;
		public const float RollSpeedMedium = 1.0f;
		public const float RollSpeedSlow = 0.5f;

		public const float TurnDeltaQuarterClockwise = -(float)Math.PI / 2f;
		public const float TurnDeltaHalfClockwise = -(float)Math.PI;
		public const float TurnDeltaFullClockwise = -(float)Math.PI * 2f;
		public const float TurnDeltaQuarterCounterClockwise = (float)Math.PI / 2f;
		public const float TurnDeltaHalfCounterClockwise = (float)Math.PI;
		public const float TurnDeltaFullCounterClockwise = (float)Math.PI * 2f;

		/// <summary>
		/// Turn speeds are small because turnIncrement is 0.7: at TurnSpeedMaximum, about 0.0349,
		/// each run step turns about 0.0244 radians.
		/// </summary>
		public const float TurnSpeedMaximum = (float)Math.PI * 2f / 180f;
		public const float TurnSpeedMinimum = 0.01f;
		public const float TurnSpeedVeryFast = (float)Math.PI * 2f / 200f;
		public const float TurnSpeedFast = (float)Math.PI * 2f / 240f;
		public const float TurnSpeedMedium = (float)Math.PI * 2f / 280f;
		public const float TurnSpeedSlow = (float)Math.PI * 2f / 320f;
		public const float TurnSpeedVerySlow = (float)Math.PI * 2f / 360f;

		/// <summary>
		/// Applied before rotation in getTransformation, so the model turns about its own point at
		/// minus this offset.
		/// </summary>
		protected Vector3 barycenterOffset = Vector3.Zero;
		protected float pitchAngle;
		protected float rollAngle;
		protected float yawAngle;

		/// <summary>
		/// Ramp sums are 0.17 up and 0.15 down for climbs, and 0.21 each way for rolls and turns;
		/// start multiplies them by the speed to set the shortest allowed delta.
		/// </summary>
		protected float[] climbSlowDownIncrements = { 0.05f, 0.04f, 0.03f, 0.02f, 0.01f };
		protected float climbIncrement = 0.06f;
		protected float[] climbSpeedUpIncrements = { 0.01f, 0.02f, 0.03f, 0.05f, 0.06f };

		protected float[] rollSlowDownIncrements = { 0.06f, 0.05f, 0.04f, 0.03f, 0.02f, 0.01f };
		protected float rollIncrement = 0.07f;
		protected float[] rollSpeedUpIncrements = { 0.01f, 0.02f, 0.03f, 0.04f, 0.05f, 0.06f };

		protected float[] turnSlowDownIncrements = { 0.01f, 0.02f, 0.03f, 0.04f, 0.05f, 0.06f };
		protected float turnIncrement = 0.7f;
		protected float[] turnSpeedUpIncrements = { 0.06f, 0.05f, 0.04f, 0.03f, 0.02f, 0.01f };

		private Sequencer climbSequencer;
		private Sequencer rollSequencer;
		private Sequencer turnSequencer;

		public VesselAnimator(Model model) :
			this(model, 1.0f, Vector3.Zero, Vector3.UnitY) {
		}

		public VesselAnimator(Model model, float scale, Vector3 position, Vector3 up) :
			this(model, scale, position, up, Vector3.Zero, Vector3.Zero, Vector3.Zero) {
		}

		public VesselAnimator(Model model, float scale, Vector3 position, Vector3 up, Vector3 speed, Vector3 acceleration, Vector3 rotation) :
			base(model, scale, position, up, speed, rotation) {

			climbSequencer = new Sequencer(climbSpeedUpIncrements, climbIncrement, climbSlowDownIncrements);
			rollSequencer = new Sequencer(rollSpeedUpIncrements, rollIncrement, rollSlowDownIncrements);
			turnSequencer = new Sequencer(turnSpeedUpIncrements, turnIncrement, turnSlowDownIncrements);

			barycenterOffset = Vector3.Zero;

		}

		protected Vector3 getBaryCenterOffset() {
			return barycenterOffset;
		}

		/// <summary>
		/// Only the returned value is wrapped, using C#'s % which keeps the sign: a stored pitch of
		/// 7 reads as about 0.717, and -1.571 stays negative. The stored angle is never wrapped,
		/// and update uses it for movement.
		/// </summary>
		public float getPitch() {
			return (float)(this.pitchAngle % (Math.PI * 2.0));
		}

		public float getRoll() {
			return (float)(this.rollAngle % (Math.PI * 2.0));
		}

		public float getYaw() {
			return (float)(this.yawAngle % (Math.PI * 2.0));
		}

		public void setBarycenterOffset(Vector3 barycenterOffset) {
			this.barycenterOffset = barycenterOffset;
		}

		public void climb(float climbDelta, float climbSpeed) {

			if (climbSpeed < PullUpSpeedMinimum || climbSpeed > PullUpSpeedMaximum) {
				throw new ArgumentOutOfRangeException("Invalid climbSpeed");
			}

			// Starts from the current unwrapped angle; calling again while a climb runs throws
			// InvalidOperationException from the sequencer.
			climbSequencer.start(this.pitchAngle, climbDelta, climbSpeed);
		}

		public void roll(float rollDelta, float rollSpeed) {

			if (rollSpeed < RollSpeedMinimum || rollSpeed > RollSpeedMaximum) {
				throw new ArgumentOutOfRangeException("Invalid rollSpeed");
			}

			rollSequencer.start(this.rollAngle, rollDelta, rollSpeed);
		}

		public void turn(float turnDelta, float turnSpeed) {

			if (turnSpeed < TurnSpeedMinimum || turnSpeed > TurnSpeedMaximum) {
				throw new ArgumentOutOfRangeException("Invalid turnSpeed");
			}

			turnSequencer.start(this.yawAngle, turnDelta, turnSpeed);
		}

		public override Matrix getTransformation() {

			// Vectors are transformed left to right: barycenter shift, rotation, scaling, then
			// placement at the position.
			return Matrix.CreateTranslation(getBaryCenterOffset()) * Matrix.CreateFromYawPitchRoll(getYaw(), getPitch(), getRoll()) *
				Matrix.CreateScale(scale) * Matrix.CreateTranslation(getPosition());
		}

		public override void update() {

			// Sequencers advance in the order climb, roll, turn. Each notify fires after its angle
			// is set but before the position moves this frame.
			if (climbSequencer.isActive()) {
				this.pitchAngle = (float)climbSequencer.update();
				if (!climbSequencer.isActive()) {
					notify(VesselAnimator.Animation.Climb);
				}
			}

			if (rollSequencer.isActive()) {

				this.rollAngle = (float)rollSequencer.update();
				if (!rollSequencer.isActive()) {
					notify(VesselAnimator.Animation.Roll);
				}
			}

			if (turnSequencer.isActive()) {
				this.yawAngle = (float)turnSequencer.update();
				if (!turnSequencer.isActive()) {
					notify(VesselAnimator.Animation.Turn);
				}
			}

			// A speed of (0,0,-1) moves the vessel along its rotated -Z axis rather than along
			// world -Z.
			position += Vector3.Transform(
				speed,
				Matrix.CreateFromYawPitchRoll(
					this.yawAngle,
					this.pitchAngle,
					this.rollAngle));
		}
	}
}

/*
 * Drives one float from a start value toward start plus delta in three phases: a speed-up ramp
 * that adds each array entry once, repeated run steps of a fixed size, and a slow-down ramp. A
 * caller calls start, then calls update once per frame until isActive turns false, reading the new
 * value from update's result. Every step is multiplied by the scaling factor, and negative deltas
 * are mirrored so that the internal step count only grows.
 */
namespace com.draranor.BasicAnimator {

	using System;

	internal class Sequencer {

		public enum AnimationState {
			Inactive, SpeedUp, Run, SlowDown
		};

		private float runIncrement;
		private float[] speedUpIncrements;
		private float speedUpSum = 0;
		private float[] slowDownIncrements;
		private float slowDownSum = 0;
		private float startValue;
		private float targetValue;
		private float incrementValue = 0;
		private float targetIncrement;
		private float targetDelta;
		private AnimationState state = AnimationState.Inactive;
		private int incrementsIndex;
		private float scalingFactor;

		public Sequencer(float[] speedUpIncrements, float runIncrement, float[] slowDownIncrements) {
			this.speedUpIncrements = speedUpIncrements;
			this.runIncrement = runIncrement;
			this.slowDownIncrements = slowDownIncrements;

			for (int i = 0; i < this.speedUpIncrements.Length; i++) {
				speedUpSum += this.speedUpIncrements[i];
			}

			// The two sums are the distance the ramps cover at a scale of 1. start() rejects any
			// delta shorter than speedUpSum + slowDownSum times the scale, so both ramps always fit.
			for (int i = 0; i < this.slowDownIncrements.Length; i++) {
				slowDownSum += this.slowDownIncrements[i];
			}
		}

		public float getIncrementValue() {
			return incrementValue;
		}

		public float getSlowDownSum() {
			return slowDownSum;
		}

		public float getSpeedUpSum() {
			return speedUpSum;
		}

		public float getStartValue() {
			return startValue;
		}

		public float getTargetValue() {
			return targetValue;
		}

		public float getTargetDelta() {
			return targetDelta;
		}

		public float getTargetIncrement() {
			return targetIncrement;
		}

		/// <summary>
		/// Undoes the mirroring from start: with start 1, delta -3 and scale 2, the stored start is
		/// -1 and the factor is -2, so the value is 1 - 2 × incrementValue.
		/// </summary>
		public float getValue() {
			return Math.Sign(scalingFactor) * startValue + scalingFactor * incrementValue;
		}

		public bool isActive() {
			return state != AnimationState.Inactive;
		}

		public void start(float startValue, float targetDelta) {
			start(startValue, targetDelta, 1.0f);
		}

		public void start(float startValue, float targetDelta, float scalingFactor) {

			// With ramp sums 0.17 and 0.15 and scale 2, a delta of 0.6 throws while 0.7 is
			// accepted.
			if (Math.Abs(targetDelta) < (speedUpSum + slowDownSum) * scalingFactor) {
				throw new InvalidOperationException("targetDelta smaller than sum of speedup and slowdown");
			}

			if (scalingFactor <= 0) {
				throw new InvalidOperationException("Zero or negative scaling factor");
			}

			if (state != AnimationState.Inactive) {
				throw new InvalidOperationException("Sequencer active");
			}

			incrementsIndex = 0;
			state = AnimationState.SpeedUp;

			this.targetDelta = targetDelta;

			targetValue = startValue + targetDelta;

			if (targetValue >= startValue) {
				this.scalingFactor = scalingFactor;
				this.startValue = startValue;
			} else {
				this.scalingFactor = -scalingFactor;
				this.startValue = -startValue;
				targetValue = -targetValue;
			}

			incrementValue = 0f;
			// The target is counted in unscaled step units, like incrementValue: start 0, delta π
			// and scale 2 give about 1.571.
			targetIncrement = (targetValue - this.startValue) / Math.Abs(this.scalingFactor);
		}

		public virtual double update() {
			if (state == AnimationState.Inactive) {
				throw new InvalidOperationException("Sequencer inactive");
			}
			// Phase changes are checked before stepping, so the call that exhausts a ramp moves to
			// the next phase and takes that phase's step in the same call. The call that ends the
			// slow-down adds nothing and returns the final value.
			if (state == AnimationState.SpeedUp && incrementsIndex >= speedUpIncrements.Length) {
				state = AnimationState.Run;
			} else if (state == AnimationState.SlowDown && incrementsIndex >= slowDownIncrements.Length) {
				state = AnimationState.Inactive;
			} else if (state == AnimationState.Run && incrementValue >= targetIncrement - slowDownSum) {
				state = AnimationState.SlowDown;
				incrementsIndex = 0;
			}

			switch (state) {
				case AnimationState.SpeedUp:
					incrementValue += speedUpIncrements[incrementsIndex];
					incrementsIndex++;
					break;
				case AnimationState.Run:
					incrementValue += runIncrement;
					break;
				case AnimationState.SlowDown:
					incrementValue += slowDownIncrements[incrementsIndex];
					incrementsIndex++;
					break;
				case AnimationState.Inactive:
					break;
				default:
					throw new InvalidOperationException("Invalid state");
			}

			return getValue();
		}
	}
}
